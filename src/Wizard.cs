/*
 * Drives a unit that uses one cast animation for building, upgrading and obstacle removal. When
 * the animation reaches its events, forwarded by WizardAnimationEvents, SpawnCastEffect places
 * particles on the target and CastEffectEnded sets needToStopWork. GetAnimationSpeed stretches the
 * cast clip so it lasts exactly as long as the action takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine {
	public class Wizard : Unit {
		public ParticleSystem effect_cast;
		public AnimationClip castClip;
		protected override void OnWorkComplete()
		{
			needToReturnHomeAfterWork = true;
			isFree = true;
			base.OnWorkComplete();
		}
		protected override IEnumerator AnimateWork(float duration, System.Action callback)
		{
			// Set before the base coroutine is returned, so the flag is already true when the base
			// starts running.
			objectToWorkHaveAnimation = true;
			return base.AnimateWork(duration, callback);
		}
		public void SpawnCastEffect()
		{
			// A fresh copy of effect_cast is made for every cast, so casts that overlap do not
			// share one particle system.
			var p = GameObject.Instantiate(effect_cast.gameObject).GetComponent<ParticleSystem>();
			p.transform.position = target.transform.position + new Vector3(0, 0, -10);
			p.gameObject.SetActive(true);
			// Clear before Play makes each copy start from empty.
			p.Clear();
			p.Play();
			// Unity destroys the copy 4 seconds later.
			GameObject.Destroy(p.gameObject, 4);
			if (target is Sleepyhead) {
				// Sleepyhead and Troll targets get PlayDeathAnim through Schedule.Action with 1f.
				// Other target types get only the particles.
				Schedule.Action(() => (target as Sleepyhead).PlayDeathAnim(), 1f, true);
			}
			if (target is Troll) {
				Schedule.Action(() => (target as Troll).PlayDeathAnim(), 1f, true);
			}
		}
		public void CastEffectEnded()
		{
			needToStopWork = true;
		}
		public override float GetAnimationSpeed(int animNameHash)
		{
			// A null target, or one of these five object types, always gets the base speed.
			if (target != null && target.ObjectType != ObjectType.Obj_Rudnik
				&& target.ObjectType != ObjectType.Obj_Kuvshin
				&& target.ObjectType != ObjectType.Obj_Crystals
				&& target.ObjectType != ObjectType.Obj_Flyship
				&& target.ObjectType != ObjectType.Obj_Obelisk) {
				if (animNameHash == Animator.StringToHash("Base Layer.druidCast")) {
					float timeAction = ObjectsDataManager.I.GetActionTime(target.ObjectType, currentAction);
					timeAction /= BoostsManager.I.WorkSpeedCoeff;
					// For example, a 2 s clip with an action time of 6 and a WorkSpeedCoeff of 1.5
					// gives a timeAction of 4, so the speed is 0.5.
					return castClip.length / timeAction;
				}
				return base.GetAnimationSpeed(animNameHash);
			}
			return base.GetAnimationSpeed(animNameHash);
		}
		protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
		{
			string res = null;
			Debug.Log("ACTION TYPE" + action.ToString());
			if (action == ActionType.Act_Obj_Build || action == ActionType.Act_Obj_Upgrade
				|| action == ActionType.Act_Obst_Remove) {
				res = "druidCast";
				Debug.Log("druidCast");
			}
			if (string.IsNullOrEmpty(res)) {
				Debug.Log("IsNullOrEmpty");
				res = base.GetAnimationNameAndEnableObjects(action, animName);
			}
			return res;
		}
		/// <summary>
		/// This override is empty, so none of the base code for this call runs for Wizard.
		/// </summary>
		protected override void CallSoundAccordingToAction(ActionType action)
		{
		}
	}
}
