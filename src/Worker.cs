/*
 * Drives a unit that picks a tool and an animation from the action and from the target's
 * ObjectType name. After the work it shows the collected reward as an icon, and sometimes a bag.
 * At Start the tools are hidden and added to animationRelatedObjects.
 * GetAnimationNameAndEnableObjects switches the chosen tool on. Animation events forwarded by
 * WorkerAnimationEvents call the Spawn_ methods to place effects at the tool transforms. Choosing
 * a build or upgrade animation sets LOCKD on a ProductionBuilding target, and OnWorkComplete
 * clears it again.
 */
using System;
using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine {
	public class Worker : Unit {
		public GameObject pick;
		public GameObject hammer;
		public GameObject axe;
		/// <summary>
		/// Can be null. Every use checks it first.
		/// </summary>
		public GameObject bag;
		/// <summary>
		/// Positions where the matching Spawn_ method creates its effect.
		/// </summary>
		public Transform pickEffectTransform;
		public Transform hummerEffectTransform;
		public Transform axeEffectTransform;
		/// <summary>
		/// Shows the kind of reward. Its sprite name is the lowercased ResourceType name.
		/// </summary>
		public tk2dBaseSprite ico_res;
		/// <summary>
		/// Scratch vector that each Spawn_ method overwrites.
		/// </summary>
		private Vector3 effectPos = Vector3.zero;
		protected override void Start()
		{
			base.Start();
			pick.SetActive(false);
			hammer.SetActive(false);
			axe.SetActive(false);
			ico_res.gameObject.SetActive(false);
			// Only the three tools join the base list; ico_res and bag do not.
			animationRelatedObjects.Add(pick);
			animationRelatedObjects.Add(hammer);
			animationRelatedObjects.Add(axe);
		}
		public override void StartRunToWorkObject(BaseObject objTowork)
		{
			// Hides the icon left over from the previous job before the base starts the run.
			ico_res.gameObject.SetActive(false);
			base.StartRunToWorkObject(objTowork);
		}
		/// <summary>
		/// This override is empty, so no base sound code runs for Worker animations.
		/// </summary>
		protected override void CallSoundAccordingToAnimation(string animName)
		{
		}
		protected override void OnWorkComplete()
		{
			// Undoes the LOCKD = true that was set when the build or upgrade animation was chosen.
			if (target.IsProductionBuilding && target.GetComponent<ProductionBuilding>() != null) {
				target.GetComponent<ProductionBuilding>().LOCKD = false;
			}
			ResourcesAmount res;
			// A resource target with a positive additionalInfo_3 pays exactly that amount in the
			// slot for its type. For example, Res_Stone with 5 gives stone = 5. A resource type
			// not listed here leaves res empty. Every other target gets its reward from GetReward.
			if (target.additionalInfo_3 > 0 && target.IsResource) {
				res = new ResourcesAmount();
				if (target.ObjectType == ObjectType.Res_Wood) {
					res.wood = target.additionalInfo_3;
				}
				if (target.ObjectType == ObjectType.Res_Stone) {
					res.stone = target.additionalInfo_3;
				}
				if (target.ObjectType == ObjectType.Res_Food) {
					res.food = target.additionalInfo_3;
				}
				if (target.ObjectType == ObjectType.Res_Gem) {
					res.gem = target.additionalInfo_3;
				}
				
			} else {
				res = GameLogicManager.I.GetReward(currentAction, target);
			}

			if (target.IsResource) {
				AudioManager.I.PlaySound(AudioClipId.sound_resources_picked);
			}

			if (res.haveResources) {
				// Picks the icon from the first nonzero slot among the resources and quest items, so
				// a reward holding several kinds shows only one.
				for (int i = 0; i <= (int)ResourceType.Res_crystalr; i++) {
					// Indexes res by ResourceType, from 0 up to and including Res_crystalr.
					if (res[i] != 0) {
						ico_res.SetSprite(((ResourceType)i).ToString().ToLower());
						break;
					}
				}
				// Chest products do not get the bag here; the icon is switched on just below in
				// either case.
				if (!target.IsChestProduct) {
					ico_res.gameObject.SetActive(true);
					if (bag != null) {
						bag.SetActive(true);
					}
				}
				ico_res.gameObject.SetActive(true);
				// Any reward sends the worker home, and so does working on its own house.
				needToReturnHomeAfterWork = true;
			}
			if (objectHouse == target) {
				needToReturnHomeAfterWork = true;
			}
			// Runs after the flags above are set, so the base sees needToReturnHomeAfterWork.
			base.OnWorkComplete();
			// Switches the bag on again after the base call, so it is active when this method
			// returns, whatever the base did with it.
			if (res.haveResources && !target.IsChestProduct && bag != null) {
				bag.SetActive(true);
			}
		}
		protected override void RunToHouse()
		{
			base.RunToHouse();
		}
		/// <summary>
		/// Matches substrings of the lowercased ObjectType name. The wood/stone/swamp-pit-bridge
		/// chain runs first. The later coll_ checks then override its result, but a tool it
		/// switched on stays on. A name that contains both "stone" and "coll_anchor" ends with both
		/// pick and axe active and "Hammer" returned.
		/// </summary>
		protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
		{
			string res = null;
			if (action == ActionType.Act_Obj_Build || action == ActionType.Act_Obj_Upgrade) {
				hammer.SetActive(true);
				res = "Hammer_2";
				// Cleared again in OnWorkComplete.
				if (target.IsProductionBuilding && target.GetComponent<ProductionBuilding>() != null) {
					target.GetComponent<ProductionBuilding>().LOCKD = true;
				}
			} else if (action == ActionType.Act_Obst_Remove) {
				// If no substring matches, res stays null and the base decides.
				string name = target.ObjectType.ToString().ToLower();
				if (name.Contains("wood")) {
					axe.SetActive(true);
					res = "Hammer";
				} else if (name.Contains("stone")) {
					pick.SetActive(true);
					res = "Pick";
				} else if (name.Contains("swamp") || name.Contains("pit")
					|| name.Contains("bridge")) {
					hammer.SetActive(true);
					res = "Hammer_2";
				}
				if (name.Contains("coll_anchor")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_crystal_ball")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_figurinegnome")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_fortification_book")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_harpy_helmet")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_kraken_tentacle")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_magic_coral")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_magic_wand")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_shark_jaws")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_standardvictory")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_club")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_crown")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_shield")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_wizards_hat")) {
					axe.SetActive(true);
					res = "Hammer";
				}
			} else if (action == ActionType.Act_Obj_Work) {
				// "take" is the fallback when no substring below matches.
				res = "take";
				string name = target.ObjectType.ToString().ToLower();
				if (name.Contains("wood")) {
					axe.SetActive(true);
					res = "Hammer";
				} else if (name.Contains("stone")) {
					pick.SetActive(true);
					res = "Pick";
				} else if (name.Contains("swamp") || name.Contains("pit")
					|| name.Contains("bridge")) {
					hammer.SetActive(true);
					res = "Hammer_2";
				}
				if (name.Contains("coll_anchor")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_crystal_ball")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_figurinegnome")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_fortification_book")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_harpy_helmet")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_kraken_tentacle")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_magic_coral")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_magic_wand")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_shark_jaws")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_standardvictory")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_club")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_crown")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_shield")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_wizards_hat")) {
					axe.SetActive(true);
					res = "Hammer";
				}
			} else if (action == ActionType.Acr_Obj_Enable) {
				// The hammer is on before any match. A wood or coll_ match adds the axe and a
				// stone match adds the pick, while the hammer stays active.
				hammer.SetActive(true);
				res = "Hammer_2";
				string name = target.ObjectType.ToString().ToLower();
				if (name.Contains("wood")) {
					axe.SetActive(true);
					res = "Hammer";
				} else if (name.Contains("stone")) {
					pick.SetActive(true);
					res = "Pick";
				} else if (name.Contains("swamp") || name.Contains("pit")
					|| name.Contains("bridge")) {
					hammer.SetActive(true);
					res = "Hammer_2";
				}
				if (name.Contains("coll_anchor")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_crystal_ball")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_figurinegnome")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_fortification_book")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_harpy_helmet")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_kraken_tentacle")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_magic_coral")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_magic_wand")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_shark_jaws")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_standardvictory")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_club")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_crown")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_troll_shield")) {
					axe.SetActive(true);
					res = "Hammer";
				}
				if (name.Contains("coll_wizards_hat")) {
					axe.SetActive(true);
					res = "Hammer";
				}
			} else if (action == ActionType.Act_Obj_RepairBuilding) {
				hammer.SetActive(true);
				res = "Hammer_2";
			}
			// Actions not handled above, and any that leave res unset, go to the base.
			if (string.IsNullOrEmpty(res)) {
				res = base.GetAnimationNameAndEnableObjects(action, animName);
			}
			return res;
		}
		public void Spawn_PickEffect()
		{
			effectPos = pickEffectTransform.position;
			// The effect is placed 20 units lower on z than the transform. Only the local copy
			// changes, not the transform itself.
			effectPos.z -= 20;
			EffectManager.I.CreateEffect(EffectType.kEffect_StoneDestruction, effectPos, null, true);
		}
		public void Spawn_HummerEffect()
		{
			effectPos = hummerEffectTransform.position;
			effectPos.z -= 20;
			EffectManager.I.CreateEffect(EffectType.kEffect_WorkSpark, effectPos, null, true);
		}
		public void Spawn_AxeEffect()
		{
			effectPos = axeEffectTransform.position;
			effectPos.z -= 20;
			EffectManager.I.CreateEffect(EffectType.kEffect_WoodDestruction, effectPos, null, true);
		}
	}
}
