/*
 * Fireman unit that fetches water before working on fireable targets and uses a horn for other
 * work and for driving off gremlins. To fetch water it joins the least-busy reachable water
 * column's queue and waits for its turn. It then fills at the column's water point and goes on to
 * the target with haveWater set. Its animation hook chooses hit, horn or bucket-carrying clips and
 * shows the bucket and pipe props to match. Animation events arrive through FiremanAnimationEvents
 * and end the current work.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Fireman : Unit
    {
        [Header("Fireman Fields")]
        public GameObject bucket;
        public GameObject bucket_idle;
        public GameObject pipe;
        /// <summary>
        /// Set after filling at a column and cleared by OnWorkComplete; it decides between fetching
        /// water and working, and it selects the bucket clips.
        /// </summary>
        public bool haveWater = false;

        public WaterColumn targetWaterColumn;
        public WorkPoint waterColumnWorkPoint;
        
        public BaseObject Oldtarget;

		private Gremlin currentEnemy;

        protected override void Start()
		{
			base.Start();
            
			ObjectsManager.I.firemans.Add(this);
			
			bucket.gameObject.SetActive(false);
			pipe.gameObject.SetActive(false);
            bucket_idle.gameObject.SetActive(false);
            animationRelatedObjects.Add(bucket);
            animationRelatedObjects.Add(bucket_idle);
            animationRelatedObjects.Add(pipe);
        }
		
		protected override void RunToWorkObject(Action callback)
		{
			isFree = false;
			if (target)
			{
				if (target is Gremlin)
				{
					(target as Gremlin).PrepareForFireman();
				}
				
                isFree = false;
			}

			// Targets that need water; only these send a fireman without water to a column first.
			var targetIsFireable = target.IsGardenTree
			                       || target.IsJackLantern
			                       || target.IsChristmasTree
			                       || target.IsChristmasBall
			                       || target.IsBarn;

            // если Unit работает с деревом или башней, идем на ближайшую находящуюся не в работе колонку
            waterColumnWorkPoint = null;
            if (targetIsFireable && !haveWater)
            {
				var columns = ObjectsManager.I.waterColumnsList
					.Where(a => !a.isDestroyed)
					.SortBy((a, b) => a.queue.Count < b.queue.Count, false).ToList();

				// Only columns whose queue is as long as the first one after sorting are kept;
				// among them, the shortest reachable path wins.
				columns = columns.Where(a => a.queue.Count == columns[0].queue.Count).ToList();
				
				PathInfo minPath = null;
				targetWaterColumn = null;
				
				foreach(var column in columns)
				{
					PathInfo path = PathGraph.I.CalculatePath(ObjectPathPoint, column.ObjectPathPoint, false);
					// Unreachable columns are skipped; if none is reachable, no run is started
					// here.
					if (path.length != PathPointToFind.PNT_NO_WAY)
					{
						if (minPath == null || path.length < minPath.length)
						{
							targetWaterColumn = column;
							minPath = path;
						}
					}
				}
				
				if (targetWaterColumn != null)
				{
					// The fireman claims a queue place and joins the column's queue, which
					// WaterColumn_waitQueue checks to see whose turn it is.
					waterColumnWorkPoint = targetWaterColumn.GetFreeQueuePoint();
					waterColumnWorkPoint.CurrentWorker = this;
					
					targetWaterColumn.queue.Add(this);
					
                    // выстраиваем путь к точке колонки (от текущей позиции до ObjectPathPoint колонки (waterColumnPoint[0]))
                    // то есть проигрывается анимация движения, перед началом выполнения основной function

                    curPath = GetPathToPoint(targetWaterColumn.ObjectPathPoint);
                    AddWorkPointToPath(curPath, waterColumnWorkPoint);
                    
					// callback is not used on this branch: after filling, WaterColumn_GetWater
					// calls StartRunToWorkObject, which goes through here again with haveWater
					// set.
					StartRunToObject(WaterColumnReached, curPath, targetWaterColumn);
                }
            }
            else
            {
                curPath = GetPathToObject(target);
                isFree = false;
                base.RunToWorkObject(callback);
            }
        }

        protected void WaterColumnReached()
        {
            StartCoroutine(WaterColumn_waitQueue(WaterColumn_StartGetWater));
        }
        
        protected IEnumerator WaterColumn_waitQueue(Action callback)
        {
            // wating when all firemans who are before will get the water
            PlayAnimation(ActionType.Act_None, "idle");
            // Checks every 0.1 s until this fireman is at the front of the queue.
            while (targetWaterColumn.queue[0] != this)
            {
                yield return new WaitForSeconds(0.1f);
            }
            
            yield return new WaitForSeconds(0.1f);
			
			if (callback != null)
			{
				callback();
			}
		}
		
        protected void WaterColumn_StartGetWater()
        {
            StartCoroutine(WaterColumn_GetWater());
        }

        protected IEnumerator WaterColumn_GetWater()
        {
			// станавливаем обратно WorkPoint, т.к. для корректного прохода другим пожарным он в текущей реализации должен сбрасываться после anim hit/pump
			waterColumnWorkPoint.CurrentWorker = null;
			
			// The queue place is released and the column's water point is claimed in its place.
			waterColumnWorkPoint = targetWaterColumn.waterPoint;
			waterColumnWorkPoint.CurrentWorker = this;
			
			PathInfo path = new PathInfo();
			PathPoint startPoint = new PathPoint();
			startPoint.PointID = -1;
			Vector3 starPos = transform.position;
			starPos.z = ObjectPathPoint.PointPosition.z;
			startPoint.PointPosition = starPos;
			path.Add(startPoint);
			PathPoint endPoint = new PathPoint();
			// Both points get IDs other than -1, so the end point is recorded as ObjectPathPoint
			// while running; after the run, RunToObject moves it to the column's own node.
			endPoint.PointID = -2;
			Vector3 endPos = waterColumnWorkPoint.visualPoint.position;
			endPos.z = ObjectPathPoint.PointPosition.z;
			endPoint.PointPosition = endPos;
			path.Add(endPoint);
			
			// Runs the short walk to the water point directly and waits for it, rather than going
			// through StartRunToObject.
			yield return StartCoroutine(RunToObject(null, path, targetWaterColumn));
			
			PlayAnimation(ActionType.Act_None, "idle");
			targetWaterColumn.bucket.SetActive(true);
			AudioManager.I.PlaySound(AudioClipId.sound_well, 0f);
			// Filling time shrinks with the work boost: a coefficient of 2 gives 1 s.
			yield return new WaitForSeconds(2f / BoostsManager.I.WorkSpeedCoeff);
			// The fill does not finish while game time is stopped.
			while (AppTimer.I.gameTimeScale == 0.0f)
			{
				yield return 0;
			}
			targetWaterColumn.bucket.SetActive(false);
			
			waterColumnWorkPoint.CurrentWorker = null;
			targetWaterColumn.queue.Remove(this);
			haveWater = true;
			
			// The water point is freed and the queue left before heading to the original target,
			// now carrying water.
			StartRunToWorkObject(target);
        }
		
		protected override IEnumerator AnimateWork(float duration, Action callback)
		{
			// For a gremlin the work is driven by FiremanReached and the honk events, so an empty
			// routine is returned in place of the timed work animation.
			if (target.IsGremlin)
			{
				if (target == null)
				{
					OnWorkComplete();
					return null;
				}
				
				(target as Gremlin).FiremanReached(this);
				return EmptyAnimateWork(duration, callback);
			}
			
			// For other targets the base work animation runs, and the hit clip's WaterHitFinished
			// event can end it.
			objectToWorkHaveAnimation = true;
			return base.AnimateWork(duration, callback);
		}

        public IEnumerator EmptyAnimateWork(float duration, Action callback)
        {
            yield break;
		}

		/// <summary>
		/// Called from the end of the hit clip; it makes the work in progress stop.
		/// </summary>
		public void WaterHitFinished()
		{
			needToStopWork = true;
		}
		
        /// <summary>
        /// Finished work always empties the bucket and frees the fireman, and flags a return home
        /// before the base handling.
        /// </summary>
        protected override void OnWorkComplete()
		{
			needToReturnHomeAfterWork = true;
			
			haveWater = false;
			isFree = true;
			
			base.OnWorkComplete();
		}
		
		/// <summary>
		/// The first fireman to reach a gremlin takes it over: its demolish action is removed, and
		/// every other fireman targeting the gremlin goes home.
		/// </summary>
		public void OnGremlinReached(Gremlin enemy)
		{
			ActionsQueueManager.I.RemoveAction(ActionType.Act_Obj_Demolish, enemy);
			
			// отменяем выполнение нескольких действий. Теперь либо один Fireman подходит к Gremlin, а второй другой 
			foreach(var fireman in ObjectsManager.I.firemans)
			{
				if (fireman == this)
				{
					continue;
				}
				
				if (fireman.target == enemy)
				{
					fireman.RunToHouse();
				}
			}
			
			// The current run is stopped so the fireman stays put while honking.
			if (curRunCoroutine != null) { StopCoroutine(curRunCoroutine); }
			PlayAnimation(ActionType.Act_None, "honk");
			currentEnemy = enemy;
			LookAt(enemy.transform.position);
			
			// A fireman that was waiting at a water column gives up its place and leaves the
			// queue.
			if (waterColumnWorkPoint != null && waterColumnWorkPoint.CurrentWorker == this)
			{
				waterColumnWorkPoint.CurrentWorker = null;
				targetWaterColumn.queue.Remove(this);
			}
		}
		
		public void HonkOnEnemyDone()
		{
			// Mid-horn event: a gremlin is sent back to its spawn point, unless the target is a
			// waterlily, obelisk or rudnik, where the horn is the work itself.
			if (target.IsWaterlily || target.IsObelisk || target.IsRudnik)
			{
				return;
			}
			if (currentEnemy == null) {return;}
			
			currentEnemy.RunToSpawnPoint();
		}
		
		public void HonkFinished()
		{
			// The horn ends the work when it was aimed at the gremlin or at a horn target;
			// otherwise a fireman that is still busy resumes running to its work object, and a
			// free one goes home.
			if (target == currentEnemy || target.IsWaterlily || target.IsObelisk || target.IsRudnik || target.IsFern || target.IsChestProduct)
			{
				if (target.IsFern)
				{
					(target as Obstacle).FernOpened();
				}

				if (target.IsChestProduct)
				{
					(target as ChestProduct).SetState(ChestProduct.State.empty);
					isLocked = true;
				}
				OnWorkComplete();
			}
			else if (!isFree)
			{
				RunToWorkObject(OnWorkObjectReached);
			}
			else
			{
				RunToHouse();
			}
		}

		protected override void RunToHouse()
		{
			base.RunToHouse();
		}

        /// <summary>
        /// Keeps the fireman busy for 1.5 s, then sends it home and marks it free.
        /// </summary>
        public IEnumerator IE_waitHorn()
        {
            isFree = false;
            yield return new WaitForSeconds(1.5f);
            base.RunToHouse();
            isFree = true;
		}
		
        public IEnumerator IE_waitHorn2()
        {
            yield return new WaitForSeconds(3.7f);
            OnWorkComplete();
        }

        /// <summary>
        /// Does the same as OnWorkComplete but calls the base method directly, then waits 0.1 s.
        /// </summary>
        public IEnumerator IE_waitHorn0()
        {
            needToReturnHomeAfterWork = true;          
            haveWater = false;
            isFree = true;
            
            base.OnWorkComplete();
            
            yield return new WaitForSeconds(0.1f);
        }

		protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
		{
            string returnAnim = null;
            // Later checks override earlier ones: building or upgrading with water gives hit, and
            // then the action checks below can replace it with honk.
            if (action == ActionType.Act_Obj_Upgrade || action == ActionType.Act_Obj_Build)
            {
                if (haveWater)
                {
                    bucket.SetActive(true);
                    returnAnim = "hit";
                }
            }

            if (action == ActionType.Act_Obj_Upgrade)
            {
                if (target.IsObelisk)
                {
                    returnAnim = "honk";
                }

                if (target.IsRudnik)
                {
                    returnAnim = "honk";
                }
			}
			
            if (action == ActionType.Act_Obst_Remove)
            {
                if (target.IsWaterlily)
                {
                    returnAnim = "honk";
                }
                
                if (target.IsFern)
                {
                    returnAnim = "honk";
                }
                
                if (target.IsObelisk)
                {
                    returnAnim = "honk";
                }

                if (target.IsRudnik)
                {
                    returnAnim = "honk";
                }
            }
            
			
            // Enable, repair, work and obstacle removal always give honk, regardless of target or
            // of any animName passed in.
            if (action == ActionType.Acr_Obj_Enable)
            {
                returnAnim = "honk";
            }
            else if (action == ActionType.Act_Obj_RepairBuilding)
            {
                returnAnim = "honk";
            }
            else if (action == ActionType.Act_Obj_Work)
            {
                returnAnim = "honk";
            }
            else if (action == ActionType.Act_Obst_Remove)
            {
                returnAnim = "honk";
            }

            
            // Only when no rule matched does the caller's animName (or "Run") apply.
            if (string.IsNullOrEmpty(returnAnim))
            {
                returnAnim = base.GetAnimationNameAndEnableObjects(action, animName);
            } 
            else if (action == ActionType.Acr_Obj_Enable)
            {
                returnAnim = "honk";
            }
            
            // Running with water uses the bucket run clip; for example, Act_None with no name and
            // haveWater gives "Run", then "runVedro".
            if (returnAnim == "Run" && haveWater)
            {
                bucket.SetActive(true);
                returnAnim = "runVedro";
            }
            
            // The idle clip swaps the carried bucket for the idle bucket prop.
            if (returnAnim == "idle" && haveWater)
            {
                bucket.SetActive(false);
                bucket_idle.SetActive(true);
            }

            // Honking shows the pipe and hides the carried bucket, and a fireman with water keeps
            // the idle bucket in view.
            if (returnAnim == "honk")
            {
                pipe.SetActive(true);
                bucket.SetActive(false);
                if (haveWater)
                {
                    bucket_idle.SetActive(true);
                }
            }

            return returnAnim;
        }

        /// <summary>
        /// Only the hit and honk clips have sounds; every other clip plays silently.
        /// </summary>
        protected override void CallSoundAccordingToAnimation(string animName)
        {
            if (animName.Equals("hit"))
            {
                AudioManager.I.PlaySound(AudioClipId.sound_fireman_water, 0f);
            }
            else if (animName.Equals("honk"))
            {
                AudioManager.I.PlaySound(AudioClipId.sound_fireman_horn, 0f);
            }
        }
    }
}
