/*
 * Keeps a queue of player-ordered actions on map objects and assigns workers from houses to them
 * every frame. AddAction charges the action's cost up front, attaches a checkmark marker to the
 * target and appends the action to actionsQueue. Update walks the queue and sends workers from the
 * nearest houses; an action joins actionsInProgress when its first worker leaves, and it drops out
 * of the queue once every required worker type is covered, so it can sit in both lists while only
 * partly staffed. WorkerArrived and WorkerFinishedWork are called once per worker to clear the
 * marker and retire the action when its last worker finishes. RemoveAction refunds an action only
 * if no worker has been sent yet.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    public class ActionsQueueManager : wqLocalSingletonBehaviour<ActionsQueueManager>
    {
        /// <summary>
        /// Upper limit on actions still waiting in actionsQueue; AddAction silently ignores
        /// requests beyond it.
        /// </summary>
        public const int MaxActionsInQueue = 10;

        /// <summary>
        /// One ordered action: the cost charged for it, its expected reward, the target and action
        /// type, its GUI markers, and the workers dispatched so far.
        /// </summary>
        [System.Serializable]
        public class Action
        {
            public ResourcesAmount cost;
            public ResourcesAmount reward;

            public BaseObject target;
            public ActionType action;
            public GameObject gui_checkmark;
            public GameObject gui_circle;

            public List<Unit> usedWorkers = new List<Unit>();
            /// <summary>
            /// Dispatched-worker counts indexed by ResourceType; Update compares them with cost,
            /// per type, to decide when staffing is complete.
            /// </summary>
            public ResourcesAmount usedWorkesCountByType = new ResourcesAmount();
        }

        public GameObject prefab_checkmark;
        public GameObject prefab_circle;

        /// <summary>
        /// Actions waiting for workers; an entry leaves this list once usedWorkesCountByType covers
        /// its cost.
        /// </summary>
        public List<Action> actionsQueue = new List<Action>();
        /// <summary>
        /// Actions with at least one worker dispatched; an entry leaves when the last unit in its
        /// usedWorkers finishes.
        /// </summary>
        public List<Action> actionsInProgress = new List<Action>();


        public void AddAction(ActionType actType, BaseObject target)
        {
            // A target can hold only one action at a time, whatever its type, and a full queue of
            // 10 drops the request without any feedback.
            if(actionsQueue.Any(a => a.target == target) || 
               actionsInProgress.Any(a => a.target == target) || 
               actionsQueue.Count >= MaxActionsInQueue)
            {
                return;
            }

            Action act = new Action();
            act.cost = GameLogicManager.I.GetResourcesAmountForAction(actType, target);
            // A positive additionalInfo_3 becomes the reward in the resource matching the target's
            // object type; for example, a Res_Stone target with 5 gives stone = 5, and other
            // object types get an empty reward.
            if (target.additionalInfo_3 > 0)
            {
                ResourcesAmount rs = new ResourcesAmount();
                if(target.ObjectType == ObjectType.Res_Wood)
                {
                    rs.wood = target.additionalInfo_3;
                }
                if (target.ObjectType == ObjectType.Res_Stone)
                {
                    rs.stone = target.additionalInfo_3;
                }
                if (target.ObjectType == ObjectType.Res_Food)
                {
                    rs.food = target.additionalInfo_3;
                }
                if (target.ObjectType == ObjectType.Res_Gem)
                {
                    rs.gem = target.additionalInfo_3;
                }
                act.reward = rs;
            }
            else
            {
                act.reward = GameLogicManager.I.GetReward(actType, target);
            }
            // Hall targets always give no reward, overriding both branches above.
            if (target.IsHall)
            {
                act.reward = new ResourcesAmount();
            }
            act.target = target;
            act.action = actType;

            act.gui_checkmark = GameObject.Instantiate(prefab_checkmark);
            act.gui_checkmark.transform.parent = target.transform;
            // The checkmark offset depends on the target kind; Update repositions the checkmark
            // again once the first worker is sent.
            if (target.IsGremlin)
            {
                act.gui_checkmark.transform.localPosition = new Vector3(0, 0, 42f);
            }
            else if (target.IsSleepyhead)
            {
                act.gui_checkmark.transform.localPosition = new Vector3(0, 70, -150);
            }
            else if (target.IsCastle)
            {
                act.gui_checkmark.transform.localPosition = new Vector3(0, 128, -300);
            }
            else
            {
                act.gui_checkmark.transform.localPosition = new Vector3(0, 0, -2f);
            }
            // The amount deducted is built from the cost through ResetWorkers, and RemoveAction
            // refunds the same way. Hall targets pass null instead of the target.
            Player.I.DecreaseResources(new ResourcesAmount(act.cost).ResetWorkers(), target.IsHall ? null : target as BaseMapObject);

            // Marks the object's passive action; RemoveAction and WorkerFinishedWork set it back
            // to Act_None.
            if(target is BaseMapObject)
            {
                (target as BaseMapObject).currentAction_passive = actType;
            }

            actionsQueue.Add(act);
        }

        /// <summary>
        /// Cancels only an action that is still queued and has no worker dispatched; once the
        /// action is in actionsInProgress, this call does nothing.
        /// </summary>
        public void RemoveAction(ActionType actType, BaseObject target)
        {
            Action actFromQueue = actionsQueue.FirstOrDefault(a => a.action == actType && a.target == target);
            Action actFromProgr = actionsInProgress.FirstOrDefault(a => a.action == actType && a.target == target);
            if (actFromQueue != null && actFromProgr == null)
            {
                actionsQueue.Remove(actFromQueue);
                Player.Instance.AddResources(new ResourcesAmount(actFromQueue.cost).ResetWorkers(), null);
                if (actFromQueue.gui_checkmark != null)
                {
                    GameObject.Destroy(actFromQueue.gui_checkmark);
                }
                actFromQueue.target.currentAction_passive = ActionType.Act_None;

                // Clears the neededWorkers value that Update sets when it starts staffing this
                // target.
                if(actFromQueue.target is BaseMapObject)
                {
                    (actFromQueue.target as BaseMapObject).neededWorkers = 0;
                }
            }
        }

        private void Update()
        {
            if(actionsQueue.Count == 0) // skip if action queue is empty
            {
                return;
            }

            // Builds a ResourcesAmount from the player's current resources. The loop below stops
            // once its haveWorkers is false, and it skips any action whose cost this model can't
            // cover.
            ResourcesAmount freeWorkersModel = new ResourcesAmount(Player.I.ResourcesHave);

            // try to allow actions
            for(int i = 0; i < actionsQueue.Count && freeWorkersModel.haveWorkers; i++)
            {
                Action curAction = actionsQueue[i];

                if(!freeWorkersModel.IsEnoughWorkers(curAction.cost)) // skip if not enough workers
                {
                    continue;
                }

                // neededWorkers is the sum of the five worker-type costs; for example, 2 workers
                // plus 1 healer gives 3.
                if(curAction.target is BaseMapObject)
                {
                    (curAction.target as BaseMapObject).neededWorkers = curAction.cost.worker + curAction.cost.fireman + curAction.cost.wizard + curAction.cost.humorist + curAction.cost.healer;
                }
                // get target houses, sort by path length
                Dictionary<House, PathInfo> housesWithPathes = new Dictionary<House, PathInfo>();
                // The result maps PathInfo keys to House values, so it is inverted into a
                // House-keyed dictionary that lets the houses be ordered by path length, shortest
                // first.
                var res = ObjectsManager.I.GetPathesToPerformAction(curAction.target, curAction.cost.WorkersTypes, false);
                res.Do(a => housesWithPathes.Add(a.Value, a.Key));
                var sortedHouses = housesWithPathes.Keys.SortBy((a, b) => housesWithPathes[a].length < housesWithPathes[b].length).ToList();
                // try send worker from first house until we have enougth workers
                foreach (var house in sortedHouses)
                {
                    // Sends workers one at a time while the house has free ones and the count for
                    // the house's worker type is still below the cost for that type.
                    while (house.haveFreeWorkers && curAction.usedWorkesCountByType[house.workerType] < curAction.cost[house.workerType])
                    {
						if (house.workerType == ResourceType.Res_Humorist)
						{
							AudioManager.I.PlaySound(AudioClipId.sound_humorist_start_walk);
						}
                        // The returned Unit is recorded so that WorkerFinishedWork can later
                        // remove it and detect the last worker.
                        curAction.usedWorkers.Add(house.SendWorker(curAction.target, curAction.action));
                        curAction.usedWorkesCountByType[house.workerType]++;
						

                        // Only on the first dispatch does the action enter actionsInProgress and
                        // get a progress circle, which is then parented under the checkmark.
                        if (actionsInProgress.FirstOrDefault(a => a == curAction) == null)
                        {
                            actionsInProgress.Add(curAction);

                            curAction.gui_circle = GameObject.Instantiate(prefab_circle);
                            curAction.gui_circle.transform.parent = curAction.target.transform;
                            curAction.gui_checkmark.transform.localPosition = new Vector3(0, 0, -1.99f);
                            curAction.gui_circle.transform.localPosition = new Vector3(0, 0, -0.96f);
                            curAction.gui_circle.transform.parent = curAction.gui_checkmark.transform;
                            // Castle, Gremlin and sleepyhead targets move the checkmark (the
                            // circle's parent) to a raised offset.
                            if(curAction.target is Castle || curAction.target is Gremlin || 
                                curAction.target.ObjectType == ObjectType.Obst_Slepyhead ||
                                curAction.target.ObjectType == ObjectType.Obst_Slepyhead2)
                            {
                                curAction.gui_circle.transform.parent.localPosition = new Vector3(0, 73, -167);
                                curAction.gui_circle.transform.localPosition = new Vector3(0, 0, 1);
                            }
                        }
                    }
                    // Staffing is checked after each house. Once it is complete, the action leaves
                    // the queue and i is decremented, so the next action, now shifted into slot i,
                    // is not skipped; the house loop then ends.
                    if (curAction.usedWorkesCountByType.IsEnoughWorkers(curAction.cost))
                    {
                        actionsQueue.Remove(curAction);
                        i--;
                        break;
                    }
                }

            }

        }

        /// <summary>
        /// Called once per finished worker; a pair of action type and target with no action in
        /// progress is ignored.
        /// </summary>
        public void WorkerFinishedWork(Unit worker, ActionType actType, BaseObject target)
        {
            Action act = actionsInProgress.FirstOrDefault(a => a.action == actType && a.target == target);
            if (act == null)
            {
                return;
            }

            act.usedWorkers.Remove(worker);
            // The action is retired only when its last dispatched worker has finished.
            if(act.usedWorkers.Count == 0)
            {
                if (target is BaseMapObject)
                {
                    (target as BaseMapObject).currentAction_passive = ActionType.Act_None;
                }
                actionsInProgress.Remove(act);
                if (act.gui_checkmark != null)
                {
                    GameObject.Destroy(act.gui_checkmark);
                }
            }
        }

        /// <summary>
        /// Called as each worker reaches the target. For map objects the checkmark is destroyed
        /// only after IsAllWorkersArrived; for other targets it goes on the first arrival.
        /// </summary>
        public void WorkerArrived(Unit worker, ActionType actType, BaseObject target)
        {
            Action act = actionsInProgress.FirstOrDefault(a => a.action == actType && a.target == target);
            if (act == null)
            {
                return;
            }

            if (act.gui_checkmark != null)
            {
                if (target is BaseMapObject)
                {
                    if ((target as BaseMapObject).IsAllWorkersArrived)
                    {
                        GameObject.Destroy(act.gui_checkmark);
                    }
                }
                else
                {
                    GameObject.Destroy(act.gui_checkmark);
                }
            }
        }
    }
}
