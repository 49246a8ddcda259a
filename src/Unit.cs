/*
 * Base behaviour for a worker that leaves its home, runs to a target, works there and returns with
 * a reward. StartRunToWorkObject builds the path through GetPathToObject, which claims a work
 * point. OnWorkObjectReached picks the work time and starts the AnimateWork coroutine, whose
 * callback OnWorkComplete computes currReward and chooses how the unit gets home. RunToHouse ends
 * in OnReturnedToHouse, which hides the unit, pays the reward and raises unitReturnedHome_event. A
 * stun needs StopBeforeStun before DoStun, and a time scale of zero swaps the animator to idle
 * until play resumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class Unit : BaseMoveableObject
	{
		#region gameobjvars

		[Header ("Unit Fields")]
		public GameObject effect_stun;
		public GameObject effect_speedBoost;
		public GameObject effect_slowDown;
		public ResourceType unitType;
		[HideInInspector]
		public WorkPoint workPoint;
		public House objectHouse;

		protected List<GameObject> animationRelatedObjects = new List<GameObject> ();
		/// <summary>
		/// Ends the open-ended work loop in AnimateWork; it is reset in OnWorkComplete.
		/// </summary>
		public bool needToStopWork = false;
		/// <summary>
		/// Hides the model on arrival and makes AnimateWork run until needToStopWork, instead of
		/// for a fixed time.
		/// </summary>
		public bool objectToWorkHaveAnimation = false;
		/// <summary>
		/// Sends the unit straight home after work; cleared at the end of each OnWorkComplete.
		/// </summary>
		public bool needToReturnHomeAfterWork = false;
		public ActionType currentAction = ActionType.Act_None;
		public bool isAtHome;
	    public event Action unitReturnedHome_event;
        /// <summary>
        /// Cleared when a run to work starts. Set again when the unit idles after work, finishes
        /// IE_waitHorn or gets home.
        /// </summary>
        protected bool isFree = true;
        public bool IsFree { get { return isFree; } }
        public bool isStunned = false;
        public WorkPanel currWorkPanel = null;
		/// <summary>
		/// Makes OnWorkComplete wait through IE_waitHorn before the trip home; that coroutine
		/// clears it.
		/// </summary>
		public bool isLocked = false;

		#endregion


		/// <summary>
		/// Filled by OnWorkComplete and paid by OnReturnedToHouse; it is cleared only at the start
		/// of the next OnWorkComplete.
		/// </summary>
		public ResourcesAmount currReward = new ResourcesAmount ();

		protected override void Start ()
		{
			base.Start();
		    if (effect_stun)
			{
				effect_stun.SetActive (false);
			}
			if (effect_speedBoost) 
			{
				effect_speedBoost.GetComponent<TrailRenderer> ().time = .5f;
				// The speed-boost trail starts visible only while the movement-speed boost is
				// running.
				effect_speedBoost.SetActive (BoostsManager.I.boosts [BoostsManager.BoostType.MovementSpeed].isWorking);
			}
			if (effect_slowDown)
			{
				effect_slowDown.SetActive (false);
			}
			AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;
		}

		protected override PathInfo GetPathToObject (BaseObject obj)
		{
			// Needs a base path of at least two points, because the last one is swapped for a work
			// point. For a path A, B, object, the free work point nearest B is chosen, giving A,
			// B, work point.
			PathInfo path = base.GetPathToObject (obj);
			// A work point held from the previous trip is released first so it does not stay
			// reserved.
			if (workPoint != null && workPoint.CurrentWorker == this)
			{
				workPoint.CurrentWorker = null;
			}
			workPoint = obj.GetClosestFreeWorkPoint (path[path.Count - 2].PointPosition);
			path.RemoveAt (path.Count - 1);
			this.AddWorkPointToPath (path, workPoint);
			// A work point is claimed on every path request, including the trip home.
			workPoint.CurrentWorker = this;
			return path;
		}

		protected void AddWorkPointToPath(PathInfo aPath, WorkPoint aWorkPoint)
		{
			PathPoint addPoint = new PathPoint ();
			addPoint.PointID = -1;
			Vector3 pointPos = aWorkPoint.visualPoint.position;
			// The added point takes the path's depth, not the work point's.
			pointPos.z = aPath[0].PointPosition.z;
			addPoint.PointPosition = pointPos;
			aPath.Add (addPoint);
		}

        public virtual void StartRunToWorkObject(BaseObject objTowork)
		{
            // Cancels a trip home scheduled by OnWorkComplete so it cannot interrupt the new job.
            Schedule.RemoveAction(RunToHouse);
			animationRelatedObjects.Do (a => a.SetActive (false));
		    
			target = objTowork;
			curPath = GetPathToObject (target);
			RunToWorkObject (OnWorkObjectReached);
		}

		protected virtual void OnWorkComplete()
		{
            if (currentAction == ActionType.Act_Obj_RepairBuilding)
            {
                target.GetComponent<ProductionBuilding>().RepairBuilding();
            }
			if (target is BaseMapObject)
			{			
				(target as BaseMapObject).WorkFinished (this, this.currentAction);
            }
            currReward.Clear();
            // The queue manager is told of the finish before the reward is chosen; the multi-unit
            // check below reads its actionsInProgress afterwards.
            ActionsQueueManager.I.WorkerFinishedWork(this, currentAction, target);

            // Resources made by a creator object: altar products pay 1 of their own type, and
            // others pay the creator's production reward.
            if (target is Obstacle && (target as Obstacle).creator != ObjectType.Obj_None)
            {
                if ((target as Obstacle).creator == ObjectType.Obj_Altar)
                {
                    if (target.ObjectType == ObjectType.Res_Food)
                    {
                        currReward[ResourceType.Res_Food] += 1;
                    }
                    else if (target.ObjectType == ObjectType.Res_Wood)
                    {
                        currReward[ResourceType.Res_Wood] += 1;
                    }
                    else if (target.ObjectType == ObjectType.Res_Gem)
                    {
                        currReward[ResourceType.Res_Gem] += 1;
                    }
                    else if (target.ObjectType == ObjectType.Res_Stone)
                    {
                        currReward[ResourceType.Res_Stone] += 1;
                    }
                }
                else
                {
                    currReward.AddResources(ObjectsDataManager.I.GetReward((target as Obstacle).creator,
                        ActionType.Act_Res_Product));/// Resources table
                    Debug.Log("wood" + currReward.wood.ToString());
                }

                // A positive additionalInfo_3 replaces the reward with that amount of the target's
                // own type; for example, a wood target with 5 pays exactly 5 wood.
                if (target.additionalInfo_3 > 0)
                {
                    ResourcesAmount rAmount = new ResourcesAmount();
                    if (target.ObjectType == ObjectType.Res_Wood)
                    {
                        rAmount.wood = target.additionalInfo_3;
                    }
                    if (target.ObjectType == ObjectType.Res_Stone)
                    {
                        rAmount.stone = target.additionalInfo_3;
                    }
                    if (target.ObjectType == ObjectType.Res_Food)
                    {
                        rAmount.food = target.additionalInfo_3;
                    }
                    if (target.ObjectType == ObjectType.Res_Gem)
                    {
                        rAmount.gem = target.additionalInfo_3;
                    }
                    currReward = rAmount;
                }
            }
            else
            {
                // Building gives no reward here, and a job done by several units pays once, by its last one.
                if (this.currentAction != ActionType.Act_Obj_Build && !ActionsQueueManager.I.actionsInProgress.Exists(a => a.action == currentAction && a.target == target))
                {
                    if (target.additionalInfo_3 > 0)
                    {
                        ResourcesAmount rAmount = new ResourcesAmount();
                        if (target.ObjectType == ObjectType.Res_Wood)
                        {
                            rAmount.wood = target.additionalInfo_3;
                        }
                        if (target.ObjectType == ObjectType.Res_Stone)
                        {
                            rAmount.stone = target.additionalInfo_3;
                        }
                        if (target.ObjectType == ObjectType.Res_Food)
                        {
                            rAmount.food = target.additionalInfo_3;
                        }
                        if (target.ObjectType == ObjectType.Res_Gem)
                        {
                            rAmount.gem = target.additionalInfo_3;
                        }
                        currReward = rAmount;
                    }
                    else
                    {
                        currReward.AddResources(GameLogicManager.I.GetReward(this.currentAction, target));
                        Debug.Log("wood" + currReward.wood.ToString());
                    }
                    Debug.Log("wood" + currReward.wood.ToString());
                }
            }


			// A multiplier above 1 scales all four resources, so 5 wood with a multiplier of 2
			// becomes 10.
			if (target.RewardMultiplier > 1)
			{
				currReward.stone *= target.RewardMultiplier;
                currReward.food *= target.RewardMultiplier;
                currReward.wood *= target.RewardMultiplier;
                currReward.gem *= target.RewardMultiplier;
            }

            SetVisibleCharacterModel(true);
			this.currentAction = ActionType.Act_None;
			this.objectToWorkHaveAnimation = false;
			this.needToStopWork = false;


			// Ordinary targets, and any work by a fireman, end in this branch; chest products
			// worked by other units go to the second branch, which keeps the unit busy.
			if (!target.IsChestProduct || unitType == ResourceType.Res_Fireman)
			{
				// In this branch healers always go straight home, and a locked unit waits through
				// IE_waitHorn first.
				if (needToReturnHomeAfterWork || this.GetComponent<Healer>())
				{
					if (!isLocked)
					{
						RunToHouse ();
					} else
					{
						StartCoroutine (IE_waitHorn ());
					}
				}
				else if (target.IsCollectionItem)
				{
				    curPath = GetPathToObject(objectHouse);
					StartRunToObject (OnReturnedToHouse, curPath, objectHouse);
				}
				else
				{
					// Otherwise the unit idles as free for 2 seconds, during which
					// StartRunToWorkObject can cancel the return and assign a new job.
					isFree = true;
					PlayAnimation (ActionType.Act_None, "idle");
					curRunCoroutine = null;
					Schedule.Action (RunToHouse, 2f, true);
				}
			}
			else
			{
				// Chest products keep the unit busy: collection items honk and head home at once,
				// while others idle for 1 second first.
				isFree = false;
				if (target.IsCollectionItem)
				{
					PlayAnimation (ActionType.Act_None, "honk");
					curRunCoroutine = null;
					RunToHouse ();
				} else
				{
					PlayAnimation (ActionType.Act_None, "idle");
					curRunCoroutine = null;
					Schedule.Action (RunToHouse, 1f, true);
				}
			}
			needToReturnHomeAfterWork = false;
		}

		protected virtual void RunToWorkObject (Action callback)
		{
			isFree = false;
			StartRunToObject (callback, curPath, target);
		}

		protected virtual void RunToHouse ()
		{
			// A stunned unit stays put; the recovery in DoStun sends a free, stationary unit home.
			if (isStunned)
			{
				return;
			}
			curPath = GetPathToObject (objectHouse);
			StartRunToObject (OnReturnedToHouse, curPath, objectHouse);
		}

		public IEnumerator IE_waitHorn ()
		{
			// The lock is cleared at once, so it delays only one return.
			isLocked = false;
			isFree = false;
			PlayAnimation (ActionType.Act_None, "idle");
			yield return new WaitForSeconds (1.5f);
			isFree = true;
			curPath = GetPathToObject (objectHouse);
			StartRunToObject (OnReturnedToHouse, curPath, objectHouse);
		}

		protected virtual void OnReturnedToHouse ()
		{
			isFree = true;
			gameObject.SetActive (false);
			// The house's path point becomes the unit's, so the next trip starts from home.
			objectPathPoint = objectHouse.ObjectPathPoint;
			objectHouse.HandleWorkerReturnedHome (this);
			if (currReward != null)
			{
				// Paid at the unit's position on every return; the reward is not cleared here.
				Player.I.AddResources (currReward, transform.position);
			}
			if (unitReturnedHome_event != null)
			{
				unitReturnedHome_event ();
			}
		}

		protected virtual void OnWorkObjectReached ()
		{
			if (target is BaseMapObject)
			{
				(target as BaseMapObject).WorkerArrived (this);
			}
			ActionsQueueManager.I.WorkerArrived (this, currentAction, target);

			// On a production building that is broken and shown as broken, any action other than
			// repair completes at once, without the work loop.
			if (target is ProductionBuilding && (target as ProductionBuilding).isBroken && (target as ProductionBuilding).visualBroken && currentAction != ActionType.Act_Obj_RepairBuilding)
			{
				OnWorkComplete();
			}
			else
			{
				if (objectToWorkHaveAnimation)
				{
					SetVisibleCharacterModel (false);
				}
				ObjectType objType = target.ObjectType;
				// On a building place, the time is looked up for the building being built.
				if (objType == ObjectType.Obj_BuildingPlace && this.currentAction == ActionType.Act_Obj_Build)
				{
					objType = (target as BuildingArea).objToBuild;
				}
				float actSpeed = ObjectsDataManager.I.GetActionTime (objType, this.currentAction);
				// A zero table time falls back to the per-action default; removing an obstacle
				// that is a resource uses the take-resource time instead.
				if (Mathf.Approximately (actSpeed, 0))
				{
					actSpeed = GameConsts.GetActionTime (this.currentAction);
					if (this.currentAction == ActionType.Act_Obst_Remove && target.IsResource)
					{
						actSpeed = GameConsts.GetActionTime (TimeManagerEngine.ActionType.Act_Res_Take);
					}
				}
				StartCoroutine (AnimateWork (actSpeed, OnWorkComplete));
			}
		}

		protected override void ResetAnimationRelatedObjects ()
		{
			animationRelatedObjects.Do (a=>a.SetActive(false));
		}

		protected virtual IEnumerator AnimateWork (float duration, Action callback)
		{
			PlayAnimation (ActionType.Act_None, "idle");
			if (target is BaseMapObject)
			{
				// Joint tasks start only once every assigned worker has arrived.
				while(!(target as BaseMapObject).IsAllWorkersArrived)
				{
					yield return new WaitForFixedUpdate();
				}
			}
			while (isStunned)
			{
				yield return new WaitForEndOfFrame ();
			}
			PlayAnimation (currentAction, null);
			CallSoundAccordingToAction (currentAction);

			// Open-ended work runs until needToStopWork and fills the panel against duration;
			// Obj_Rudnik targets always use the timed loop.
			if (objectToWorkHaveAnimation && (target as BaseMapObject).ObjectType != ObjectType.Obj_Rudnik)
			{
				float curDuration = 0f;
				while (!needToStopWork)
				{
					while (isStunned)
					{
						yield return new WaitForEndOfFrame ();
					}
					curDuration += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;
					if (currWorkPanel != null)
					{
						currWorkPanel.UpdateFill (duration, curDuration);
					}
					yield return new WaitForFixedUpdate();
				}
			}
			else
			{
				float curDuration = 0f;
				// Progress is game time multiplied by the work-speed boost, so a 6-second job with
				// a coefficient of 2 takes about 3 game seconds. A stun pauses progress without
				// resetting it.
				while (curDuration < duration)
				{
					while (isStunned)
					{
						yield return new WaitForEndOfFrame ();
					}
					curDuration += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;
					if (currWorkPanel != null)
					{
						currWorkPanel.UpdateFill (duration, curDuration);
					}
					yield return new WaitForEndOfFrame ();
				}
			}

			if (callback != null)
			{
				callback ();
			}
		}
			
		virtual protected void CallSoundAccordingToAction (ActionType actType)
		{
			// nothing now
		}

		protected int prevAnimNameHash = -1;
		protected float prevAnimTime = 0f;
        protected virtual void HandleGameTimeScaleChanged(float val)
        {
            if (animator == null)
            {
                return;
            }
            // At time scale zero the state and its normalized time are saved and idle is shown; a
            // later non-zero scale resumes it, and -1 means nothing is saved.
            if (Mathf.Approximately(val, 0f))
            {
                prevAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
                prevAnimTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                animator.Play("idle");
            }
            else if(prevAnimNameHash != -1)
            {
                animator.Play(prevAnimNameHash, 0, prevAnimTime);
                prevAnimNameHash = -1;
                prevAnimTime = 0;
            }
        }

		/// <summary>
		/// Animator state hash saved by StopBeforeStun and replayed when the stun ends.
		/// </summary>
		int animationBeforeStun = 0;

		/// <summary>
		/// Must be called before DoStun: it pauses the run, cancels any scheduled trip home and
		/// saves the animation to restore.
		/// </summary>
		public virtual void StopBeforeStun ()
		{
			isRunPaused = true;
			isStunned = true;
			Schedule.RemoveAction (RunToHouse);
			animationBeforeStun = animator.GetCurrentAnimatorStateInfo (0).fullPathHash;
			animator.Play ("idle");
		}

		public virtual void DoStun ()
		{
			// Workers play Stun and wizards play idle; other unit types keep the idle set by
			// StopBeforeStun.
			if (unitType == ResourceType.Res_Worker)
			{
				animator.Play ("Stun");
			} else if (unitType == ResourceType.Res_Wizard)
			{
				animator.Play ("idle");
			}
			effect_stun.SetActive (true);
			// After 5 seconds the stun lifts and the saved animation resumes; a free unit with no
			// run in progress then heads home.
			Schedule.Action (() => 
			{
				isStunned = false;
				effect_stun.SetActive (false);
				isRunPaused = false;
				animator.Play (animationBeforeStun);
				if (isFree && curRunCoroutine == null)
				{
					RunToHouse ();
				}
			}, 5f, true);
		}
	}
}
