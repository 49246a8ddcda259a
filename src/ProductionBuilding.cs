/*
 * Runs a repeating production cycle for one resource and manages the building's broken state.
 * Update starts the playAnim coroutine whenever ShouldProduce allows it. playAnim accumulates game
 * time, then OnProductionFinished launches a flying-item effect; the effect's finish callback
 * OnItemFlyFinish instantiates the product prefab as a child, registers it and raises
 * productCreated_event. isProductionAnimationPlaying and product together allow one cycle and one
 * uncollected item at a time. Breaking comes from SetBroke, testbroke or SetBroken, after which
 * Update shows the broken icons; RepairBuilding reverses this.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Linq;

namespace TimeManagerEngine
{
	public class ProductionBuilding : BaseBuilding 
	{
		public event Action productCreated_event;
     
		/// <summary>
		/// While this is non-null, ShouldProduce returns false, so a new cycle starts only once it
		/// becomes null again.
		/// </summary>
		public BaseObject product;

		public GameObject m_HumoristIcon;
		public GameObject m_ActiveHumoristIcon;

		/// <summary>
		/// Set at the start of playAnim and cleared only in OnItemFlyFinish, so it covers both the
		/// timing loop and the item's flight.
		/// </summary>
		protected bool isProductionAnimationPlaying;
        /// <summary>
        /// Set by DeInit. OnProductionFinished and OnItemFlyFinish check it, so a torn-down
        /// building creates no effect or item.
        /// </summary>
        private bool destroyed;

        /// <summary>
        /// Its enum name must also exist in ObjectType, because GetResType converts by name.
        /// </summary>
        public ResourceType product_type ;

        public bool ISBROKEN
        {
            get
            {
                return isBroken;
            }

        }

        public GameObject brokenIcon;

        public GameObject brokenHeadIcon;

        /// <summary>
        /// When set, Update calls SetBroken once no cycle is playing, and locked stops this from
        /// repeating until RepairBuilding runs.
        /// </summary>
        public bool SetBroke = false;

        private bool locked = false;

        public bool visualBroken = false;

        /// <summary>
        /// While this is true, every frame forces the broken state and its icons, whether or not a
        /// cycle is running.
        /// </summary>
        public bool testbroke = false;
        
        private Humorist m_CurrentHumorist;
	    public Humorist CurrentHumorist
	    {
	        set
	        {
	            m_CurrentHumorist = value;
	            if(m_ActiveHumoristIcon)
	                m_ActiveHumoristIcon.SetActive(m_CurrentHumorist != null);
	        }
	        get { return m_CurrentHumorist; }
        }
		
		/// <summary>
		/// Applied only on frames when all workers have arrived. For example, a 12-second cycle
		/// with a humorist and all workers present from the start takes about 6 seconds of game
		/// time.
		/// </summary>
		public float HumoristBoostScale
	    {
	        get { return CurrentHumorist == null ? 1f : 2f; }
	    }

		public override void Init (ObjectType objType)
		{
			base.Init(objType);
			isProductionAnimationPlaying = false;
		}

		/// <summary>
		/// The flag is set before base teardown, so a cycle or item flight that finishes later
		/// spawns nothing.
		/// </summary>
		public override bool DeInit (bool destroy = false, float destroyDelay = 0)
		{
			destroyed = true;
			return base.DeInit(destroy, destroyDelay);
		}
        /// <summary>
        /// When this is true, OnProductionFinished does nothing and isProductionAnimationPlaying
        /// stays true, so no further cycle starts.
        /// </summary>
        public bool LOCKD = false;

		/// <summary>
		/// Shows the humorist icon only when the available action is not an upgrade and a humorist
		/// house exists or is being built.
		/// </summary>
		private void Main ()
		{
            if (m_HumoristIcon)
            {
                var action = GameLogicManager.I.GetAvailableAction(this, true);
                m_HumoristIcon.SetActive(action != ActionType.Act_Obj_Upgrade && HumoristExists());
            }
        }

		protected override void Update()
		{
			base.Update();

            // Scheduled breaking waits for the current cycle to end, and locked makes it fire once
            // per breakage.
            if (SetBroke == true && locked == false && isProductionAnimationPlaying == false )
            {
                SetBroken();
                locked = true;
            }

            // Broken without a humorist, handled only between cycles. The crash sound plays only
            // on a frame where the icon is still hidden; since the icon is switched on right
            // after, each breakage sounds once.
            if (isBroken && !isProductionAnimationPlaying && CurrentHumorist == null)
            {
                
                if (!brokenIcon.active)
                {
                    switch (UnityEngine.Random.RandomRange(0, 5))
                    {
                        case 0:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_1);
                            break;
                        case 1:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_2);
                            break;
                        case 2:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_3);
                            break;
                        case 3:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_3);
                            break;
                        case 4:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_4);
                            break;
                        case 5:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_4);
                            break;
                    }
                }
                if (workAnim != null)
                    workAnim.GetComponent<BuildingAnimation>().Stop();
                brokenIcon.SetActive(true);
                brokenHeadIcon.SetActive(true);
                m_ActiveHumoristIcon.SetActive(false);
                visualBroken = true;
            }


            // Broken with a humorist is handled even mid-cycle. OnWorkComplete is called on the
            // humorist on each frame where this condition holds, before the same visuals as above.
            if (isBroken && CurrentHumorist != null)
            {

                CurrentHumorist.OnWorkComplete();
                

                if (!brokenIcon.active)
                {
                    switch (UnityEngine.Random.RandomRange(0, 5))
                    {
                        case 0:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_1);
                            break;
                        case 1:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_2);
                            break;
                        case 2:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_3);
                            break;
                        case 3:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_3);
                            break;
                        case 4:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_4);
                            break;
                        case 5:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_4);
                            break;
                    }
                }
                if (workAnim != null)
                    workAnim.GetComponent<BuildingAnimation>().Stop();
                brokenIcon.SetActive(true);
                brokenHeadIcon.SetActive(true);
                m_ActiveHumoristIcon.SetActive(false);
                visualBroken = true;
            }

            // Sets the broken state directly and skips the production check that SetBroke waits
            // for.
            if (testbroke == true)
            {
                if (!brokenIcon.active)
                {
                    switch (UnityEngine.Random.RandomRange(0, 5))
                    {
                        case 0:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_1);
                            break;
                        case 1:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_2);
                            break;
                        case 2:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_3);
                            break;
                        case 3:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_3);
                            break;
                        case 4:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_4);
                            break;
                        case 5:
                            AudioManager.I.PlaySound(AudioClipId.crash_builds_4);
                            break;
                    }
                }
                SetBroken();
                locked = true;
                workAnim.GetComponent<BuildingAnimation>().Stop();
                brokenIcon.SetActive(true);
                brokenHeadIcon.SetActive(true);
                m_ActiveHumoristIcon.SetActive(false);
            }

            // StartCoroutine runs playAnim up to its first yield, which sets
            // isProductionAnimationPlaying at once, so the next frame does not start a second
            // coroutine.
            if (ShouldProduce ())
			    StartCoroutine (playAnim ());

            // Reports to BreakingBuildManager the first time a mill is shown broken with its head
            // icon visible. Once its flag is true, this block is skipped.
            if (FindObjectOfType<BreakingBuildManager>() != null && FindObjectOfType<BreakingBuildManager>().firstbrokenСomplete == false)
            {
                if (visualBroken == true && IsMill && isBroken && brokenHeadIcon.active)
                {
                    FindObjectOfType<BreakingBuildManager>().firstbrokenСomplete = true;
                }
                
            }
        }

		/// <summary>
		/// Production requires no pending product, no running cycle, a running game timer
		/// (gameTimeScale above zero) and an unbroken building.
		/// </summary>
		protected virtual bool ShouldProduce ()
		{
         return product == null && !isProductionAnimationPlaying && AppTimer.Instance.gameTimeScale > 0 && !isBroken;
        }

        /// <summary>
        /// The loop checks only elapsed time, so a started cycle reaches OnProductionFinished even
        /// if the building breaks meanwhile.
        /// </summary>
        protected virtual IEnumerator playAnim ()
		{
			isProductionAnimationPlaying = true;
			int time = GetProductionTime();
			// A configured time of 0 falls back to 12 seconds.
			if (time == 0)
			    time = 12;
			
            if (workAnim != null)
                workAnim.Play();
			
            float passedTime = 0;
			while (passedTime < time)
			{
				// Time advances by game delta time, so pausing the game timer also pauses
				// production.
				if(!IsAllWorkersArrived)
					passedTime += AppTimer.I.gameDTime;
				else
					passedTime += AppTimer.I.gameDTime * HumoristBoostScale;
				
                yield return null;
				// Restarts the work animation whenever none of its cycle parts is playing, which
				// keeps it looping through the whole cycle.
				if (workAnim != null)
				{
					if (!workAnim.cycleParts.Any(a => a.isPlaying))
						workAnim.Play();
				}
			}
			OnProductionFinished();
		}

		protected virtual int GetProductionTime ()
		{
			return ObjectsDataManager.I.GetProductionTime(ObjectType);
		}

		[ContextMenu("PRODUCE")]
		protected virtual void OnProductionFinished ()
		{
          
            if(!LOCKD)
            {
                if (workAnim != null)
                    workAnim.StopImmediately();
                var res = GetResType();
                AudioManager.I.PlaySound(GetAudioClipId());
                Vector3 spawn_position;
                // A non-zero spawnPoint is an offset from the building. A zero one means a random
                // work point's visual position is used instead.
                if (!Mathf.Approximately(spawnPoint.x, 0) || !Mathf.Approximately(spawnPoint.y, 0) || !Mathf.Approximately(spawnPoint.z, 0))
                    spawn_position = transform.position + spawnPoint;
                else
                    spawn_position = workPoints.RandomElement().visualPoint.position;

                spawn_position.z -= 20; // efect fly

                if (destroyed)
                    return;

                // The effect flies from the building toward the spawn spot and passes the resource
                // type to OnItemFlyFinish when it finishes.
                var effect = EffectManager.I.CreateEffect(EffectType.kEffect_ItemFly, spawn_position).gameObject.GetComponent<EffectItemFly>();
                effect.OnFinishEffect += () => OnItemFlyFinish(res);
                effect.Play(transform.position, spawn_position, res);
            }
             
		}

		/// <summary>
		/// Converts by enum name: for example, Res_Food would become ObjectType.Res_Food.
		/// Enum.Parse throws if ObjectType has no member with that name.
		/// </summary>
		protected virtual ObjectType GetResType ()
		{
		   return (ObjectType)System.Enum.Parse(typeof(ObjectType), product_type.ToString());
	     
		}

		protected virtual void OnItemFlyFinish (ObjectType productType)
		{
			if (destroyed)
				return;

			var prefab = ObjectsManager.I.GetPrefab(productType);

			Vector3 spawn_position;
			if (!Mathf.Approximately(spawnPoint.x, 0) || !Mathf.Approximately(spawnPoint.y, 0) || !Mathf.Approximately(spawnPoint.z, 0))
				spawn_position = transform.position + spawnPoint;
			else
				spawn_position = workPoints.RandomElement().visualPoint.position;

			spawn_position.z -= 9.5f;

			// The product is parented to the building, so it moves with the building and is
			// destroyed along with it.
			var product = Instantiate(prefab, spawn_position, Quaternion.identity);
			product.transform.parent = transform;
			this.product = product.GetComponent<BaseObject>();
			this.product.ObjectID = Mathf.Abs(product.GetHashCode());
			this.product.ObjectPathPoint = ObjectPathPoint;

			this.product.Init(productType);
			// Items produced while a humorist is assigned get a reward multiplier of 2.
			if (m_CurrentHumorist != null)
				this.product.RewardMultiplier = 2;
			
			(this.product as Obstacle).creator = this.ObjectType;
			// The prefab's BaseObject must be an Obstacle, because creator is set through an
			// as-cast. After that, the item joins the global object list.
			ObjectsManager.I.objectsList.Add(this.product);

			// Cleared only now, so the next cycle cannot begin until this item exists.
			isProductionAnimationPlaying = false;
            if (productCreated_event != null)
                productCreated_event();

        }

		protected virtual AudioClipId GetAudioClipId ()
		{
			switch (product_type)
			{
			        case ResourceType.Res_Food:
				        return AudioClipId.sound_produce_food;
			        case ResourceType.Res_Wood:
				        return AudioClipId.sound_produce_wood;
			        case ResourceType.Res_Stone:
				        return AudioClipId.sound_produce_stone;
			        case ResourceType.Res_Gem:
				        return AudioClipId.sound_produce_crystal;
			        default:
				        return AudioClipId.music_main_menu;
			
	        }
		}
        /// <summary>
        /// Scans every House and every BuildingArea in the scene on each call.
        /// </summary>
        private bool HumoristExists()
        {

            var all = GameObject.FindObjectsOfType<House>();
            for (var i = 0; i < all.Length; ++i)
            {
                if (all[i].workerType == ResourceType.Res_Humorist)
                    return true;
            }

            var areas = GameObject.FindObjectsOfType<BuildingArea>();
            for (var i = 0; i < areas.Length; ++i)
            {
                if (areas[i].objToBuild == ObjectType.Obj_HumoristHouse01)
                    return true;
            }
            return false;

            
        }

        /// <summary>
        /// Only sets the flag. Update applies the icons, sound and animation stop on later frames.
        /// </summary>
        public void SetBroken()
        {
            isBroken = true;
        }

        /// <summary>
        /// Clears locked so SetBroke can break the building again, notifies TaskManager with
        /// Obj_Buildings, and saves the player's repair count.
        /// </summary>
        public void RepairBuilding()
        {
            isBroken = false;
            brokenIcon.SetActive(false);
            brokenHeadIcon.SetActive(false);
            FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Buildings);
            locked = false;
            visualBroken = false;
            Player.I.repairbuildingFullCount++;
            Player.I.Save();
        }
    }
}
