/*
 * Manages a house that holds as many units as its level, with one unit type per house kind. Init
 * adds that capacity to the player's resources and sets workerType. InitWorkers reads workerType
 * to adopt or spawn units, so it must run after Init. SendWorker and HandleWorkerReturnedHome move
 * units out and back, while SetDisease and HealWorker change countDiseased; each of these
 * refreshes the at-home icons and the upgrade icon through UpdateUnitIcons. DeInit removes the
 * same resource amounts that Init added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
	/// <summary>
	/// House class.
	/// </summary>
	public class House : BaseBuilding
	{
		[Header("House Fields")]
		public List <Unit> workers = new List<Unit>();
		/// <summary>
		/// Looping animation that plays while units are at home; SendWorker stops it once
		/// freeWorkersCount reaches zero.
		/// </summary>
		public BuildingAnimation anim_workerAtHome;
		public ResourceType workerType;					// Unit type, which house can contain

		public tk2dBaseSprite[] iconUnit;				// Unit icons


		/// <summary>
		/// SetDisease caps this at workersCount and HealWorker keeps it from going below zero; each
		/// sick unit lowers freeWorkersCount by one.
		/// </summary>
		public int countDiseased = 0;            //Количество больных работников
		public GameObject m_HealerIcon;
		public GameObject m_ActiveHealerIcon;

		public bool haveFreeWorkers
		{
			get { return freeWorkersCount > 0; }
		}

		public int freeWorkersCount
		{
			get
			{
				// Capacity minus busy units minus sick units. Example: level 3, one unit not free
				// and one unit sick gives 3 - 1 - 1 = 1.
				return level - workers.Count(a => !a.IsFree) - countDiseased;
			}
		}

		public int workersCount
		{
			// Capacity equals the building level, which matches the number of units InitWorkers
			// fills up to.
			get { return level; }
		}

		public int workersAtHomeCount
		{
			get { return workers.Count(a => a.isAtHome); }
		}

        public bool workerDiseased
        {
            get
            {
                if (countDiseased > 0)
                {
                    return true;
                }
                else 
                {
                    return false;
                }
            }
            
        }

        
        Healer m_CurrentHealer; 
        /// <summary>
        /// While true, SetDisease does nothing.
        /// </summary>
        public bool isHealing = false;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            if (anim_workerAtHome != null)
            {
                anim_workerAtHome.Play();
            }

            // Each house kind adds its unit type to the player's resources: level units for most
            // kinds, but a healer house always adds exactly 1. A workshop house sets no field and
            // leaves workerType unchanged.
            ResourcesAmount newResourceAmount = new ResourcesAmount();
            if (IsHouse)
            {
                newResourceAmount.worker = level;
                workerType = ResourceType.Res_Worker;
            }
            else if (IsFiremanHouse)
            {
                newResourceAmount.fireman = level;
                workerType = ResourceType.Res_Fireman;
            }
            else if (IsWizardHouse)
            {
                newResourceAmount.wizard = level;
                workerType = ResourceType.Res_Wizard;
            }
            else if (IsHumoristHouse)
            {
                newResourceAmount.humorist = level;
                workerType = ResourceType.Res_Humorist;
            }
            else if (IsHealerHouse)
            {
                newResourceAmount.healer = 1;
                workerType = ResourceType.Res_Healer;
                // The healer house sound is skipped on levels 47 and 50 only.
                if (Player.I.CurrentLevel != 47 && Player.I.CurrentLevel != 50)
                {
                    AudioManager.I.PlaySound(AudioClipId.healer_house);
                }

            }
            else if (IsWorkshopHouse)
            {
                AudioManager.I.PlaySound(AudioClipId.workshop);
            }
            
            Player.I.AddResources(newResourceAmount, null);
        }

        public void InitWorkers(House fromHouse = null)
        {
            // A new list is built; any adopted units are then retargeted to this house and this
            // house's workerType.
            workers = new List<Unit>();
            if (fromHouse != null)
            {
                workers.AddRange(fromHouse.workers);
            }

            for (int i = 0; i < workers.Count; i++)
            {
                workers[i].objectHouse = this;
                workers[i].unitType = workerType;
            }

            // Spawns only the shortfall up to level. Example: fromHouse had 2 units and level is
            // 3, so one new unit is created; with no fromHouse, all 3 are created.
            for (int i = workers.Count; i < level; i++)
            {
                GameObject prefab = ObjectsManager.I.prefab_worker;
                // The plain worker prefab is used unless the house kind picks another, so a
                // workshop house also gets the plain worker.
                if (IsWizardHouse) prefab = ObjectsManager.I.prefab_wizard; else
                if (IsFiremanHouse) prefab = ObjectsManager.I.prefab_fireman; else
                if (IsHumoristHouse) prefab = ObjectsManager.I.prefab_humorist;else
                if (IsHealerHouse) prefab = ObjectsManager.I.prefab_healer;


                GameObject prefabWorker = Instantiate(prefab);
                prefabWorker.transform.position = ObjectPathPoint.PointPosition + BaseMoveableObject.WorkersLayer;
                Unit worker = prefabWorker.GetComponent<Unit>();
                worker.objectHouse = this;
                worker.unitType = workerType;
                workers.Add(worker);
                // New units start hidden and at home on the house path point; SendWorker activates
                // them when they are sent out.
                worker.gameObject.SetActive(false);
                worker.isAtHome = true;
                worker.ObjectPathPoint = ObjectPathPoint;
            }
        }

        public override bool DeInit(bool destroy = false, float destroyDelay = 0.0f)
        {
            // Mirrors the amounts Init added but uses the current level, so the subtraction
            // matches only if level is the same as when Init ran.
            ResourcesAmount newResourceAmount = new ResourcesAmount();
            if (IsHouse)
            {
                newResourceAmount.worker = level;
            }
            else if (IsFiremanHouse)
            {
                newResourceAmount.fireman = level;
            }
            else if (IsWizardHouse)
            {
                newResourceAmount.wizard = level;
            }
            else if (IsHumoristHouse)
            {
                newResourceAmount.humorist = level;
            }
            else if (IsHealerHouse)
            {
                newResourceAmount.healer = 1;
            }

            Player.I.DecreaseResources(newResourceAmount);

            return base.DeInit(destroy, destroyDelay);
        }

		public Unit SendWorker(BaseObject objToWork, ActionType action)
		{
			// Expects at least one unit with IsFree set, so check haveFreeWorkers before calling.
			Unit freeWorker = workers.FirstOrDefault(a => a.IsFree);

            // A unit with no path point, or one still hidden at home, is placed on the house path
            // point so its run starts from the house.
            if (freeWorker.ObjectPathPoint == null || !freeWorker.gameObject.activeSelf)
            {
                freeWorker.ObjectPathPoint = ObjectPathPoint;
            }

            freeWorker.gameObject.SetActive(true);
            freeWorker.currentAction = action;

			freeWorker.StartRunToWorkObject(objToWork);
            freeWorker.isAtHome = false;
            // freeWorkersCount is read after the unit has been sent, so the animation stops only
            // when this was the last free unit.
            if (anim_workerAtHome != null && freeWorkersCount == 0)
            {
                anim_workerAtHome.Stop();
            }

		    UpdateUnitIcons();

			return freeWorker;
		}

        /// <summary>
        /// Called when a unit arrives back. The unit stays active, and setting isAtHome makes it
        /// count again in workersAtHomeCount.
        /// </summary>
        public void HandleWorkerReturnedHome(Unit worker)
		{
			if (anim_workerAtHome != null)
			{
				anim_workerAtHome.Play();
			}
		
			worker.isAtHome = true;
            UpdateUnitIcons();
		}

		/// <summary>
		/// Shows one icon per unit at home and tints the icons by countDiseased. It then sets the
		/// sprite of every child named upgradeableIcon.
		/// </summary>
		void UpdateUnitIcons()
		{
			//вывод иконок здоровы или нет
			for (int i = 0; i < iconUnit.Length;i++)
			{
				// Example: with three icons and two units at home, icons 0 and 1 are shown and
				// icon 2 is hidden.
				if (i < workersAtHomeCount)
				{
                    iconUnit[i].GetComponent<Renderer>().enabled = true;
				}
				else
				{	
                    iconUnit[i].GetComponent<Renderer>().enabled = false;
				}
			}

            Color disableColor = new Color32(64,132,255,255);

			// Each case first resets all icons to white, then tints from the front. 1 sick tints
			// icon 0. 2 sick tints icons 0 and 1 when there are two or three icons, and none
			// otherwise. 3 sick tints all icons. Other counts keep the previous colors.
			switch (countDiseased)
			{
					case 0:
						for (int i = 0; i < iconUnit.Length; i++)
						{
							iconUnit[i].GetComponent<tk2dSprite>().color = Color.white;
						}
						break;
					case 1:
						for (int i = 0; i < iconUnit.Length; i++)
						{
							iconUnit[i].GetComponent<tk2dSprite>().color = Color.white;
						}
						iconUnit[0].GetComponent<tk2dSprite>().color = disableColor;
						break;
					case 2:
						for (int i = 0; i < iconUnit.Length; i++)
						{
                            iconUnit[i].GetComponent<tk2dSprite>().color = Color.white;
						}
                        if (iconUnit.Length == 3)
                        {
                            iconUnit[iconUnit.Length - 3].GetComponent<tk2dSprite>().color = disableColor;
				            iconUnit[iconUnit.Length-2].GetComponent<tk2dSprite>().color = disableColor;
						}

                        if (iconUnit.Length == 2)
                        {
                            iconUnit[iconUnit.Length - 2].GetComponent<tk2dSprite>().color = disableColor;
                            iconUnit[iconUnit.Length - 1].GetComponent<tk2dSprite>().color = disableColor;
                        }
						break;
					case 3:
						for (int i = 0; i < iconUnit.Length; i++)
						{
                            iconUnit[i].GetComponent<tk2dSprite>().color = Color.white;
								iconUnit[i].GetComponent<tk2dSprite>().color = disableColor;
						}
						break;
			}

            //вывод иконок апгрейда если болен
            if (workerDiseased)
            {
                // While any unit is sick, the upgrade icon always shows the not-enough sprite,
                // whatever the resources.
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).name == "upgradeableIcon")
                    {
                        transform.GetChild(i).GetComponent<tk2dSprite>().SetSprite("building_not_enough_resources_to_upgrade");
                    }
                }
            
            }
            else //иначе вывод обычных иконок
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).name == "upgradeableIcon")
                    {
                        // With no sick units, the sprite follows whether the upgrade action can be
                        // done right now.
                        transform.GetChild(i).GetComponent<tk2dSprite>().SetSprite(GameLogicManager.I.CheckIfActionCanBeDone(ActionType.Act_Obj_Upgrade, GetComponent<BaseBuilding>()) ? "building_enough_resources_to_upgrade" : "building_not_enough_resources_to_upgrade");
                    }
                }
            }
		}

		public void SetDisease()
		{   
            // Ignored while healing. Otherwise it adds one sick unit, up to workersCount. Example:
            // at level 2 with 2 sick, the count stays at 2, but the icons still refresh.
            if (!isHealing)
            {
                if (countDiseased + 1 <= workersCount)
                {
                    countDiseased += 1;
                    m_HealerIcon.SetActive(true);
                }
                 UpdateUnitIcons();
            }
		}

		/// <summary>
		/// Cures one sick unit, adds the cure to the player's HealerFullCount, saves the profile
		/// and plays a healer sound. The else branch resets a count at or below zero to zero.
		/// </summary>
		public void HealWorker()
		{
			if (countDiseased > 0)
			{
				countDiseased -= 1;

                FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Units);
                Player.I.HealerFullCount += 1;
                Debug.Log("HC "+Player.I.HealerFullCount);
                PlayerProfile.I.Save();

                int rand = UnityEngine.Random.RandomRange(0, 2);
                switch (rand)
                {
                    case 0:
                        AudioManager.I.PlaySound(AudioClipId.healer_0);
                        break;
                    case 1:
                        AudioManager.I.PlaySound(AudioClipId.healer_1);
                        break;
                    case 2:
                        AudioManager.I.PlaySound(AudioClipId.healer_1);
                        break;
                }

			}
			else
			{
				countDiseased = 0;
			}

			// The healer icon is hidden once nobody is sick, whichever branch ran.
			if (countDiseased == 0)
                    m_HealerIcon.SetActive(false);

			UpdateUnitIcons();
		}

        /// <summary>
        /// Shows the healer icon only when the available action is not an upgrade and a healer
        /// house exists or is being built. It always hides the icon when no unit is sick.
        /// </summary>
        void Main()
        {
            if (m_HealerIcon != null && m_HealerIcon)
            {
                ActionType action = GameLogicManager.I.GetAvailableAction(this, true);
                m_HealerIcon.SetActive((action != ActionType.Act_Obj_Upgrade) && HealerExists());
                if (countDiseased == 0)
                    m_HealerIcon.SetActive(false);
            }
        }

        public Healer CurrentHealer
        {
            get { return m_CurrentHealer; }
            set
            {
                m_CurrentHealer = value;
                // The active healer icon follows whether a healer is assigned.
                if (m_ActiveHealerIcon)
                {
                    m_ActiveHealerIcon.SetActive(m_CurrentHealer != null);
                }
            }
        }

        public float HealerBoostScale
        {
            // Multiplier of 2 while a healer is assigned, and 1 otherwise.
            get { return CurrentHealer == null ? 1f : 2f;  }
        }

        /// <summary>
        /// Scans the whole scene on each call. It first checks every House for the healer
        /// workerType, this one included, then every BuildingArea set to build a healer house.
        /// </summary>
        bool HealerExists()
        {
            var houses = FindObjectsOfType<House>();
            for (int i = 0; i < houses.Length; i++)
            {
                if (houses[i].workerType== ResourceType.Res_Healer)
                    return true;
            }

            var buildingArea = FindObjectsOfType<BuildingArea>();
            if (buildingArea != null)
            {
                for (int i = 0; i < buildingArea.Length; i++)
                {
                    if (buildingArea[i].objToBuild == ObjectType.Obj_HealerHouse)
                        return true;
                }
            }

            return false;
        }
	}
}
