/*
 * Runs a chest on the map. Init decodes a reward resource, and an optional second collectible,
 * from the additionalInfo fields. Setting the state to empty starts an ivy-opening sequence and
 * then raises OPENCHEST. After that, Update starts playAnim once, when no product exists, no
 * production animation is running and game time is not paused. playAnim waits about one second of
 * game time, then spawns the enabled products through fly effects. Each effect's finish callback
 * instantiates the product, registers it with ObjectsManager, clears isProductionAnimationPlaying
 * and raises productFlyFinish_event.
 */
namespace TimeManagerEngine
{
    using System;
    using System.Collections;
    using System.Linq;
    using UnityEngine;
    using System.Collections.Generic;


    public class ChestProduct : BaseMapObject
    {
        /// <summary>
        /// Init sets close. Only empty has behaviour in SetState: it starts the opening coroutine.
        /// Close and open only rebuild the collider.
        /// </summary>
        public enum State
        {
            close,
            open,
			empty
        }

        // State
        public State state = State.close;
        
        /// <summary>
        /// Raised by both production methods right after the fly effect starts, so it can fire
        /// twice in one opening when both products are enabled.
        /// </summary>
        public event Action productCreated_event;

        /// <summary>
        /// Raised after a spawned product has been instantiated and registered.
        /// </summary>
        public event Action productFlyFinish_event;

        /// <summary>
        /// Holds the reward amount under type_from, built in Init from the same encoding that
        /// GetResourcesAmount uses.
        /// </summary>
        public ResourcesAmount res_from;

        /// <summary>
        /// Reward type, taken from the thousands part of additionalInfo_2.
        /// </summary>
        public ResourceType type_from;
        /// <summary>
        /// Second collectible type, taken from additionalInfo_3 when that field is positive.
        /// </summary>
        public ResourceType type_from2;
		
		
        [HideInInspector]
        public ObjectType creator;

        /// <summary>
        /// Last spawned product. While it is non-null, ShouldProduce returns false. When both
        /// products spawn, the second callback to finish overwrites it.
        /// </summary>
        public BaseObject product;
        public ResourceType product_type;
		public ResourceType product_type2;

		public GameObject m_ActiveHumoristIcon;
        
        /// <summary>
        /// Set at the start of playAnim and cleared by each fly-finish callback, so production
        /// cannot restart while an effect is in flight.
        /// </summary>
        protected bool isProductionAnimationPlaying = false;
        private Humorist m_CurrentHumorist;

        private LevelDataManager levelData;
		
		public tk2dSprite stage;
		
		/// <summary>
		/// Checked before creating each fly effect and before instantiating each product, so
		/// neither step runs once it is true.
		/// </summary>
		private bool destroyed;
		/// <summary>
		/// Set in Init when additionalInfo_3 is positive. getConditionChest clears it when the
		/// matching collection item is already unlocked. playAnim needs it together with
		/// IsProduct2Enabled.
		/// </summary>
		public bool typefrom2active;
		
		
		public int NumberChest;
		/// <summary>
		/// Set by CreateProduct shortly after opening begins. Update does nothing until it is true.
		/// </summary>
		public bool OPENCHEST;
		/// <summary>
		/// Set right after playAnim is started, so Update starts it only once. Nothing here resets
		/// it.
		/// </summary>
		private bool closeCHEST;
		/// <summary>
		/// Set on the first run of Open, so later calls skip the whole sprite sequence.
		/// </summary>
		private bool Openlock;
		/// <summary>
		/// Open indexes entries 0 to 9 directly and reads each entry's first child, so the list
		/// needs at least ten sprites, each with a child.
		/// </summary>
		public List<tk2dSprite> tentacles = new List<tk2dSprite>();


	    public override void Init(ObjectType objType)
	    {
		   base.Init(objType);
           spriteObject.ForceCreateCollider();

            // Sets the initial state before decoding. For close this only rebuilds the collider.
            SetState(State.close);
		    
			
			res_from = new ResourcesAmount();
			// Example: additionalInfo_2 = 3025 gives type 3 and amount 25. product_type copies the
			// same type.
			type_from = (ResourceType)(this.additionalInfo_2 / 1000);
			int from_value = this.additionalInfo_2 % 1000;
            res_from[this.type_from] = from_value;
			product_type = this.type_from;
			
            if (this.additionalInfo_3 > 0)
            {
                // Example: additionalInfo_3 = 2005 gives 2 + 13 = 15 as the type. The low three
                // digits are not used here.
                this.type_from2 = (ResourceType)(this.additionalInfo_3 / 1000 + 13);
                product_type2 = this.type_from2;
				typefrom2active = true;

            }
			
			
            // Must run after product_type2 is set, because it switches on that value and may
            // disable the second product.
            getConditionChest();
        }
		
        public void SetState(State newState)
        {
            state = newState;

			if(state == State.close)
            {

            }
            else if(state == State.empty)
            {
                // The coroutine opens the chest and, after 0.01 s, sets OPENCHEST, which lets
                // Update begin production.
                StartCoroutine(CreateProduct());
            }
			else if(state == State.open)
			{
				
			}
            // The collider is rebuilt after every state change, whichever state it is.
            spriteObject.ForceCreateCollider();
        }

	    protected override void Update()
	    {
            base.Update();

            // Runs only after the chest has opened and before production has been started.
            if (OPENCHEST && !closeCHEST)
                if (ShouldProduce())
                {
                    StartCoroutine(playAnim());
                    closeCHEST = true;
                }
        }

        protected virtual bool ShouldProduce()
        {
			// A paused game clock (gameTimeScale 0) blocks production, as do an existing product
			// and a running animation.
			return (product == null && !this.isProductionAnimationPlaying && AppTimer.Instance.gameTimeScale > 0f);
        }

        protected virtual IEnumerator playAnim()
        {
            this.isProductionAnimationPlaying = true;

            // Stays 1, so the loop below waits roughly one second of game time.
            int time = 1;
            if (time == 0)
            {
                time = 2;
            }
            
            {
                if (workAnim != null)
                {
                    
                    workAnim.Play();
                }

                float passedTime = 0;
                while (passedTime < time)
                {
                    // Adds scaled game delta time each frame, so a paused or slowed clock
                    // stretches the wait.
                    passedTime += AppTimer.I.gameDTime;
                    yield return null;

                    if (workAnim != null)
                    {
                        // Restarts workAnim whenever none of its cycle parts are playing, keeping
                        // it looping until the wait ends.
                        if (!workAnim.cycleParts.Any(a => a.isPlaying))
                        {
                            workAnim.Play();
                        }
                    }
                }
            }
            // The second collectible is spawned first, then the reward. Both can start in the same
            // run, each with its own fly effect.
            if (IsProduct2Enabled() && typefrom2active)//true product
            {
                this.OnProductionFinished();
            }


            if (IsProduct1Enabled())//reward
            {
                this.OnProductionFinished1();
            }

            // Played after both checks, whichever products were spawned.
            AudioManager.I.PlaySound(AudioClipId.meduse, 0f);
        }
        
        protected virtual int GetProductionTime()
        {
            return ObjectsDataManager.I.GetProductionTime(this.ObjectType);
        }

        /// <summary>
        /// Also lets the method be run from the inspector context menu.
        /// </summary>
        [ContextMenu("PRODUCE")]
        protected virtual void OnProductionFinished()
        {
            if (workAnim != null) { workAnim.StopImmediately(); }

            // Resolved by name, so product_type2 must have a matching ObjectType name. Enum.Parse
            // throws ArgumentException otherwise.
            ObjectType resType = GetResType();

            // When IsChestProduct is false, moving to empty starts CreateProduct again. Openlock
            // keeps the ivy sequence from replaying.
            if(!IsChestProduct)
                SetState(State.empty);


            Vector3 spawnPos;
            // Uses spawnPoint2 as an offset from the chest if any component is non-zero. Example:
            // (0,0,0) falls back to the position of a random work point.
            if (!Mathf.Approximately(spawnPoint2.x, 0) || !Mathf.Approximately(this.spawnPoint2.y, 0) || !Mathf.Approximately(this.spawnPoint2.z, 0))
            {
                spawnPos = this.transform.position + spawnPoint2;
            }
            else
            {
                spawnPos = this.workPoints.RandomElement().visualPoint.position;
            }

            // The effect starts 20 units lower on z than the computed spawn point.
            spawnPos.z -= 20;
			if(destroyed)
				return;
            EffectItemFly eff = EffectManager.I.CreateEffect(EffectType.kEffect_ItemFly, spawnPos).gameObject.GetComponent<EffectItemFly>();
            // The lambda captures resType, so the finish callback spawns the same type this effect
            // carries.
            eff.OnFinishEffect += () => { this.OnItemFlyFinish(resType); };
            eff.Play(this.transform.position, spawnPos, resType);

            

            if (this.productCreated_event != null)
            {
                this.productCreated_event();
            }
        }


        /// <summary>
        /// Mirror of OnProductionFinished for the reward. It uses product_type and spawnPoint
        /// instead of product_type2 and spawnPoint2.
        /// </summary>
        protected virtual void OnProductionFinished1()
        {
            if (workAnim != null) { workAnim.StopImmediately(); }

            // Like GetResType, this throws if product_type has no ObjectType with the same name.
            ObjectType resType = GetResType1();

            Debug.Log("resType " + resType);
            if (!IsChestProduct)
                SetState(State.empty);

            Vector3 spawnPos;
            if (!Mathf.Approximately(this.spawnPoint.x, 0) || !Mathf.Approximately(this.spawnPoint.y, 0) || !Mathf.Approximately(this.spawnPoint.z, 0))
            {
                spawnPos = this.transform.position + spawnPoint;
            }
            else
            {
                spawnPos = this.workPoints.RandomElement().visualPoint.position;
            }
            spawnPos.z -= 20;
			
			if(destroyed)
				return;
            EffectItemFly eff = EffectManager.I.CreateEffect(EffectType.kEffect_ItemFly, spawnPos).gameObject.GetComponent<EffectItemFly>();
            eff.OnFinishEffect += () => { this.OnItemFlyFinish1(resType); };
            eff.Play(this.transform.position, spawnPos, resType);


            if (this.productCreated_event != null)
            {
                this.productCreated_event();
            }
        }
        
        /// <summary>
        /// Converts by name. For example, ResourceType.X maps to ObjectType.X.
        /// </summary>
        protected virtual ObjectType GetResType()
        {
            return (ObjectType)Enum.Parse(typeof(ObjectType), this.product_type2.ToString());
        }
        protected virtual ObjectType GetResType1()
        {
            return (ObjectType)Enum.Parse(typeof(ObjectType), this.product_type.ToString());
        }

        /// <summary>
        /// Finish callback for the second-collectible effect. It recomputes the spawn point, so a
        /// random work point may differ from the one the effect used.
        /// </summary>
        protected virtual void OnItemFlyFinish(ObjectType resType)
        {
			if(destroyed)
				return;
            GameObject prefab = ObjectsManager.I.GetPrefab(resType);
            
            Vector3 spawnPos;
            if (!Mathf.Approximately(this.spawnPoint2.x, 0) || !Mathf.Approximately(this.spawnPoint2.y, 0) || !Mathf.Approximately(this.spawnPoint2.z, 0))
            {
                spawnPos = this.transform.position + spawnPoint2;
            }
            else
            {
                spawnPos = this.workPoints.RandomElement().visualPoint.position;
            }

            // The product sits 9.5 units lower on z than the spawn point, which is a different
            // depth from the effect's 20.
            spawnPos.z -= 9.5f;

            // The product is parented to the chest, so it moves with it.
            GameObject instance = Instantiate(prefab, spawnPos, Quaternion.identity);
            instance.transform.parent = this.transform;
            // The prefab must carry BaseObject and also be an Obstacle, because the creator
            // assignment below casts with as and dereferences the result.
            this.product = instance.GetComponent<BaseObject>();
            // The ID is the absolute value of the instance's hash code.
            this.product.ObjectID = Mathf.Abs(instance.GetHashCode());
            this.product.ObjectPathPoint = ObjectPathPoint;
            this.product.Init(resType);
            // With a current humorist the multiplier is 3. Otherwise it keeps whatever value the
            // prefab had.
            if (m_CurrentHumorist != null)
                this.product.RewardMultiplier = 3;
            
            (product as Obstacle).creator = this.ObjectType;

            // Registering the product in the global object list makes it known outside the chest.
            ObjectsManager.I.objectsList.Add(this.product);
            
            // Once the product is gone, ShouldProduce can pass again. In practice Update still
            // needs closeCHEST to be false.
            this.isProductionAnimationPlaying = false;

            if (this.productFlyFinish_event != null)
            {
                this.productFlyFinish_event();
            }

        }
        /// <summary>
        /// Reward counterpart of OnItemFlyFinish, using spawnPoint and a fixed multiplier.
        /// </summary>
        protected virtual void OnItemFlyFinish1(ObjectType resType)
        {
			if(destroyed)
				return;
			
            GameObject prefab = ObjectsManager.I.GetPrefab(resType);
            
            Vector3 spawnPos;
            if (!Mathf.Approximately(this.spawnPoint.x, 0) || !Mathf.Approximately(this.spawnPoint.y, 0) || !Mathf.Approximately(this.spawnPoint.z, 0))
            {
                spawnPos = this.transform.position + spawnPoint;
            }
            else
            {
                spawnPos = this.workPoints.RandomElement().visualPoint.position;
            }

            spawnPos.z -= 9.5f;

            GameObject instance = Instantiate(prefab, spawnPos, Quaternion.identity);
            instance.transform.parent = this.transform;
            this.product = instance.GetComponent<BaseObject>();
            this.product.ObjectID = Mathf.Abs(instance.GetHashCode());
            this.product.ObjectPathPoint = ObjectPathPoint;
            this.product.RewardMultiplier = 1;
            // Passes the reward amount, the low three digits of additionalInfo_2, before Init so
            // Init can read it. Example: 3025 gives 25.
            this.product.additionalInfo_3 = this.additionalInfo_2 % 1000;
            this.product.Init(resType);
            (product as Obstacle).creator = this.ObjectType;

            ObjectsManager.I.objectsList.Add(this.product);
            
            this.isProductionAnimationPlaying = false;

            if (this.productFlyFinish_event != null)
            {
                this.productFlyFinish_event();
            }

        }
		
		/// <summary>
		/// Handles the fourteen collection types, checking unlock indices 0 to 13 in order. An
		/// unlocked item turns off the second product. A locked one leaves product_type2 at its
		/// current value. Any other type is left untouched.
		/// </summary>
		private void getConditionChest()
		{
			switch(product_type2)
			{
				case ResourceType.Res_coll_anchor:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(0))
						product_type2 = ResourceType.Res_coll_anchor;
					else
						typefrom2active = false;	
					break;
				case ResourceType.Res_coll_crystal_ball:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(1))
						product_type2 = ResourceType.Res_coll_crystal_ball;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_figurinegnome:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(2))
						product_type2 = ResourceType.Res_coll_figurinegnome;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_fortification_book:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(3))
						product_type2 = ResourceType.Res_coll_fortification_book;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_harpy_helmet:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(4))
						product_type2 = ResourceType.Res_coll_harpy_helmet;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_kraken_tentacle:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(5))
						product_type2 = ResourceType.Res_coll_kraken_tentacle;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_magic_coral:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(6))
						product_type2 = ResourceType.Res_coll_magic_coral;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_magic_wand:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(7))
						product_type2 = ResourceType.Res_coll_magic_wand;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_shark_jaws:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(8))
						product_type2 = ResourceType.Res_coll_shark_jaws;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_standardvictory:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(9))
						product_type2 = ResourceType.Res_coll_standardvictory;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_troll_club:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(10))
						product_type2 = ResourceType.Res_coll_troll_club;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_troll_crown:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(11))
						product_type2 = ResourceType.Res_coll_troll_crown;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_troll_shield:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(12))
						product_type2 = ResourceType.Res_coll_troll_shield;
					else
						typefrom2active = false;
					break;
				case ResourceType.Res_coll_wizards_hat:
					if(!LevelDataManager.I.CheckCollectionItemUnlock(13))
						product_type2 = ResourceType.Res_coll_wizards_hat;
					else
						typefrom2active = false;
					break;
			}
		}
		/// <summary>
		/// Decodes additionalInfo_2 the same way Init does, returning a new ResourcesAmount on each
		/// call.
		/// </summary>
		public ResourcesAmount GetResourcesAmount()
		{
			ResourcesAmount amount = new ResourcesAmount();
			ResourceType type = (ResourceType)((int)additionalInfo_2/1000);
			int number = additionalInfo_2 % 1000;
			amount[type] = number;
			Debug.Log("AMOUNT " + amount[type]);
			return amount;	
		}
		/// <summary>
		/// True when the low three digits are positive. Example: 3000 gives amount 0, so there is
		/// no reward.
		/// </summary>
		public bool IsProduct1Enabled()
		{
			
			int number = additionalInfo_2 % 1000;
			bool has = number > 0;
			if(has)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Looks only at the field. playAnim also requires typefrom2active.
		/// </summary>
		public bool IsProduct2Enabled()
		{
			bool has = additionalInfo_3 > 0;
			if(has)
			{
				return true;
			}
			return false;
		}

        /// <summary>
        /// Open is started without waiting for it, so OPENCHEST becomes true after 0.01 s while the
        /// 0.31 s sprite sequence is still running.
        /// </summary>
        private IEnumerator CreateProduct()
        {
            StartCoroutine(Open());
			
			yield return new WaitForSeconds(0.01f);
			OPENCHEST = true;
        }

		private IEnumerator Open()
		{
			if(!Openlock)
			{
				
				// The lock is set before the first yield, so a second call in the same frame
				// already skips.
				Openlock = true;

                yield return new WaitForSeconds(0.01f);

                stage.SetSprite("ivy_0_v2");
				
				for(int i = 0; i < tentacles.Count; i++)
				{
					// Sprite names come from index plus one. Example: i = 0 gives "ivy_1_v2".
					tentacles[i].SetSprite("ivy_" + (i+1) + "_v2");
				}
				
				// After this pause the tentacles get their final local positions and v3 sprites.
				yield return new WaitForSeconds(0.3f);
				
				tentacles[0].transform.localPosition = new Vector3(-60.6f, 45.5f);
				tentacles[1].transform.localPosition = new Vector3(-11.11f, 104f);
				tentacles[2].transform.localPosition = new Vector3(32.11f, 87.1f);
				tentacles[3].transform.localPosition = new Vector3(72.9f, 42.5f);
				tentacles[4].transform.localPosition = new Vector3(87.336f, 5.2f);
				tentacles[5].transform.localPosition = new Vector3(-79.06f, 15.867f);
				tentacles[6].transform.localPosition = new Vector3(-29.51f, -9.6f);
				tentacles[7].transform.localPosition = new Vector3(6.957f, 24.1f);
				tentacles[8].transform.localPosition = new Vector3(40.177f, -23.39f);
				tentacles[9].transform.localPosition = new Vector3(10.03f, -45.46f);
				
				stage.SetSprite("ivy_0_v3");
				
				for(int i = 0; i < tentacles.Count; i++)
				{
					tentacles[i].SetSprite("ivy_" + (i+1) + "_v3");
					// Hides each tentacle's first child, as part of the opened look.
					tentacles[i].transform.GetChild(0).gameObject.SetActive(false);
				}
			}
		}

		
    }
}
