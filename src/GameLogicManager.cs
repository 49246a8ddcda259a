/*
 * Turns a clicked map object into a queued action. Setting the selection raises
 * event_selectedObjectChanged. Its handler, OnSelectedObjectChanged, picks an action with
 * GetAvailableAction and prices it with GetResourcesAmountForAction. It then checks resources, a
 * route and healthy workers in that order, and either adds the action to the actions queue or
 * shows one panel that explains the failed check. PathExists, EnoughHealthWorkers and
 * NeedHealthWorkersList reuse the same pricing, cut down to worker counts. Other events announce
 * object creation, object destruction and level start. Every frame, Update compares the collection
 * resources held with an unlock array and records each newly found item once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using TimeManagerEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Keeps one selection for the scene's game logic. The cost, path and worker helpers below fall
    /// back to that selection whenever their object argument is null, so their answers depend on
    /// what was last selected.
    /// </summary>
    public class GameLogicManager : wqLocalSingletonBehaviour<GameLogicManager>
    {
        /// <summary>
        /// Backing field for SelectedObject. OnLevelStart and HandleTasksCompleted write it
        /// directly. That clears the selection without raising event_selectedObjectChanged and
        /// without running OnSelectedObjectChanged.
        /// </summary>
        private BaseObject selectedObject;
        private bool guiEnabled;

        /// <summary>
        /// Anyone can read it, but only code in this class can assign it. Outside callers change it
        /// through SelectObject or ResetSelectedObject.
        /// </summary>
        public BaseObject SelectedObject
        {
            get
            {
                return selectedObject;
            }

            // There is no equality check, so assigning the same object again still raises
            // event_selectedObjectChanged. Clicking an already selected object therefore reruns
            // the whole action chain, which is how a second click can cancel a queued action.
            private set
            {
                selectedObject = value;

                // The null check skips the call when nobody is subscribed, because invoking a null
                // delegate throws NullReferenceException.
                if (event_selectedObjectChanged != null)
                {
                    event_selectedObjectChanged(value);
                }
            }
        }
        
        /// <summary>
        /// Invoked from the SelectedObject setter with the new value, which is null when the
        /// selection is reset.
        /// </summary>
        public event Action<BaseObject> event_selectedObjectChanged;
        /// <summary>
        /// Invoked by AfterObjectCreated with the object passed to it; subscribers receive it typed
        /// as BaseObject.
        /// </summary>
        public event Action<BaseObject> event_afterObjectCreated;
        public event Action<BaseObject> event_beforeObjectDestroyed;
        /// <summary>
        /// Carries a level number. OnLevelStart passes Player.I.CurrentLevel, while LevelStarted
        /// passes whatever number its caller gives.
        /// </summary>
        public event Action<int> event_levelStarted;

        #region Unity Functions
        /// <summary>
        /// The class subscribes its own handler to its own selection event, so selection logic runs
        /// only while the component is enabled. While it is disabled, SelectedObject still changes
        /// and other subscribers still hear about it, but no action is chosen or queued.
        /// </summary>
        private void OnEnable()
        {
            this.event_selectedObjectChanged += this.OnSelectedObjectChanged;
        }

        private void OnDisable()
        {
            this.event_selectedObjectChanged -= this.OnSelectedObjectChanged;
        }

        /// <summary>
        /// The Player and TaskManager subscriptions are made once here, unlike the selection
        /// handler that OnEnable and OnDisable toggle, so they stay active while the component is
        /// disabled. Game music starts at the same moment.
        /// </summary>
        void Start()
        {
            Player.I.event_resourcesAmountChanged += OnPlayerResourcesAmountChanged;
            TaskManager.I.event_tasksCompleted += HandleTasksCompleted;
            AudioManager.I.PlayGameMusic();
        }

        /// <summary>
        /// Clears the field rather than the property, so listeners see no selection change. It then
        /// announces the level number held by Player.I.CurrentLevel if anyone is subscribed.
        /// </summary>
        public void OnLevelStart()
        {
            selectedObject = null;

            if (event_levelStarted != null)
            {
                event_levelStarted(Player.I.CurrentLevel);
            }
        }

        /// <summary>
        /// Handler for TaskManager's event_tasksCompleted. It drops the selection through the
        /// field, so no selection event fires and any current path highlighting is left unchanged.
        /// </summary>
        void HandleTasksCompleted()
        {
            selectedObject = null;
        }

        /// <summary>
        /// Removes the Player subscription made in Start and the self-subscription, then runs the
        /// base class cleanup. Removing a handler that is already gone, as happens after OnDisable,
        /// leaves a C# event unchanged.
        /// </summary>
        public override void OnDestroy()
        {
            Player.I.event_resourcesAmountChanged -= OnPlayerResourcesAmountChanged;
            this.event_selectedObjectChanged -= this.OnSelectedObjectChanged;
            base.OnDestroy();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Subscribed in Start and removed in OnDestroy; the body does nothing with the amount it
        /// receives.
        /// </summary>
        void OnPlayerResourcesAmountChanged(ResourcesAmount obj)
        {
        }

        /// <summary>
        /// Runs on every selection change. A live object goes through a fixed chain. First a
        /// default action is picked, then promoted to speed-up, heal or repair where the building's
        /// state calls for it. A matching action already in the queue is cancelled. Otherwise the
        /// action is recomputed, then cost, route and healthy workers are checked in that order,
        /// and only an object passing all three is queued with a walk sound. Each failed check
        /// shows exactly one panel and stops the chain, so the player sees only the first problem
        /// found.
        /// </summary>
        void OnSelectedObjectChanged(BaseObject obj)
        {
            // The null test comes first so that && short-circuits before uiItem is read. A null or
            // UI-disabled object goes to the else branch at the end instead.
            if (obj != null && obj.uiItem.enabled)
            {
                //get action available for this object
                ActionType defaultAction = GetAvailableAction(obj, true);

                // add speed up production allowance for production buildings
                if (obj.IsProductionBuilding && !obj.GetComponent<ProductionBuilding>().isBroken && defaultAction != ActionType.Act_Obj_Upgrade )
                {
                    // Any production building that is not broken gets speed-up, unless the base
                    // action is an upgrade. Example: a working building at its max level gets
                    // Act_None from GetAvailableAction, so it becomes Act_Obj_SpeedUpProduction
                    // here. The same building below max level keeps Act_Obj_Upgrade.
                    defaultAction = ActionType.Act_Obj_SpeedUpProduction;
                }

                Debug.Log("______________" + obj.name);
                Debug.Log("obj.name" + obj.name);
                Debug.Log("defaultAction" + defaultAction);
                Debug.Log("defaultAction != ActionType.Act_Obj_Upgrade" + !(defaultAction == ActionType.Act_Obj_Upgrade));
                Debug.Log("defaultAction != ActionType.Act_Obj_SpeedUpProduction" + !(defaultAction == ActionType.Act_Obj_SpeedUpProduction));
                // add heal worker allowance for houses
                if (obj.IsHouse || obj.IsWizardHouse || obj.IsFiremanHouse || obj.IsHumoristHouse)
                {
                    // For the four house kinds listed, a set workerDiseased flag switches the
                    // action to healing. Speed-up, chosen by the step above, wins. Example: a
                    // house at max level with a diseased worker starts from Act_None and ends as
                    // Act_Obj_HealWorker.
                    if (obj.GetComponent<House>().workerDiseased && defaultAction != ActionType.Act_Obj_SpeedUpProduction)
                    {
                        defaultAction = ActionType.Act_Obj_HealWorker;
                    }
                }

                Debug.Log("defaultAction" + defaultAction);
                // add repair allowance for production buildings, select if broken
                if (obj.IsProductionBuilding && obj.GetComponent<ProductionBuilding>().isBroken &&
                    (defaultAction != ActionType.Act_Obj_Upgrade && defaultAction != ActionType.Act_Obj_SpeedUpProduction && defaultAction != ActionType.Act_Obj_HealWorker))
                {
                    // Reached by a broken production building whose action is not already upgrade,
                    // speed-up or heal. GetAvailableAction already returns repair for broken
                    // buildings below max level. So this mainly covers a broken building at max
                    // level, which would otherwise be left with Act_None because the speed-up step
                    // skips broken buildings.
                    defaultAction = ActionType.Act_Obj_RepairBuilding;
                }

                Debug.Log("defaultAction" + defaultAction);

                // If the queue already holds this exact action for this exact object, the click
                // cancels it instead of adding a duplicate. The method then returns at once,
                // skipping every cost, route and worker check and the last log line.
                if (ActionsQueueManager.I.actionsQueue.Any(a => a.action == defaultAction && a.target == obj))
                {
                    ActionsQueueManager.I.RemoveAction(defaultAction, obj);
                    return;
                }
                else
                {
                    // removed for using interface buttons
                    if (defaultAction != ActionType.Act_Obj_SpeedUpProduction &&
                        defaultAction != ActionType.Act_Obj_HealWorker &&
                        defaultAction != ActionType.Act_Obj_RepairBuilding)
                    {
                        // Every action other than speed-up, heal and repair is recomputed with
                        // ignoreCurrentAction false. An object that already has a passive action
                        // in progress then yields Act_None and nothing is queued. Example:
                        // clicking an obstacle already being removed, with no matching queue
                        // entry, does nothing further.
                        defaultAction = GetAvailableAction(obj, false);
                    }
                    Debug.Log("defaultAction" + defaultAction);
                    // Act_None means the object offers nothing to do, so the selection has no
                    // further effect beyond the log line.
                    if (defaultAction != ActionType.Act_None)
                    {
                        //check if have enough resources for this action
                        ResourcesAmount neededResourcesAmount = GetResourcesAmountForAction(defaultAction, obj);
                        // Cost is checked before anything else. A shortfall plays the not-enough
                        // sound and opens the panel with the full cost, and the route and worker
                        // checks never run for that click.
                        if (!Player.I.ResourcesHave.IsEnoughResources(neededResourcesAmount))
                        {
                            // если не хватит - панель с сообщением
                            AudioManager.I.PlaySound(AudioClipId.sound_no_enough_resources);
                            ActionPanelsManager.I.ShowPanel_NotEnoughResources(obj, neededResourcesAmount);
                        }
                        else
                        {
                            // панель с сообщением если не сушествует пути к даному объекту и выделение недоступных путей
                            if (!PathExists(defaultAction, obj))
                            {
                                // PathExists prices only the worker part of the action's cost, so
                                // this panel reflects whether the needed workers can reach the
                                // object, not whether materials are available.
                                ActionPanelsManager.I.ShowPanel_NoWay(obj);
                                PathesUtility.I.HighlightPathesForObject(obj);
                            }
                            else
                            {
                                // если не достаточно здоровых работников - сообщение и выделение недоступных путей
                                if (!EnoughHealthWorkers(defaultAction, obj))
                                {
                                    // NeedHealthWorkersList supplies the worker amount shown to
                                    // the player. The panel call here passes false, unlike the
                                    // resource-shortfall call above, and the object's paths are
                                    // highlighted as with the route failure.
                                    ResourcesAmount neededResourcesAmountReal = NeedHealthWorkersList(defaultAction, obj);
                                    ActionPanelsManager.I.ShowPanel_NotEnoughResources(obj, neededResourcesAmountReal, false);
                                    PathesUtility.I.HighlightPathesForObject(obj);
                                }
                                else
                                {
                                    // Plant-like objects need a standing, reachable water column
                                    // at certain stages before their action is queued; all other
                                    // objects reach the final else and are queued directly. For a
                                    // garden tree, treeNum is copied from additionalInfo_2 on
                                    // every such click, even when the well check later stops the
                                    // action.
                                    if (obj.IsGardenTree)
                                    {
                                        (obj as GardenTree).treeNum = obj.additionalInfo_2;
                                        if ((obj as GardenTree).state == GardenTree.State.sprout)
                                        {
                                            // Collects the water columns that are not destroyed.
                                            // PathExists is then asked about each one with a
                                            // one-fireman amount, stopping at the first reachable
                                            // one. An empty list or no reachable column shows the
                                            // no-well panel and returns without a sound or a
                                            // queued action.
                                            List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                                            if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                                            {
                                                ActionPanelsManager.I.ShowPanel_NoWell(obj);
                                                return;
                                            }
                                        }
                                        CallAudioClipAccordingToObject(obj);
                                        ActionsQueueManager.I.AddAction(defaultAction, obj);
                                    }
                                    else if (obj.IsQuest_tables)
                                    {
                                        // Quest tables follow the same well rule, but only at the
                                        // sprout stage. At any other stage the action is queued
                                        // with no well check.
                                        if ((obj as QuestTables).state == QuestTables.State.sprout)
                                        {
                                            List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                                            if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                                            {
                                                ActionPanelsManager.I.ShowPanel_NoWell(obj);
                                                return;
                                            }
                                        }
                                        CallAudioClipAccordingToObject(obj);
                                        ActionsQueueManager.I.AddAction(defaultAction, obj);

                                    }

                                    else if (obj.IsObst_gapr)
                                    {
                                        // This branch reads the state through a QuestTables cast,
                                        // so objects reaching it must be QuestTables instances for
                                        // the state read to succeed. The well rule again applies
                                        // only at the sprout stage.
                                        if ((obj as QuestTables).state == QuestTables.State.sprout)
                                        {
                                            List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                                            if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                                            {
                                                ActionPanelsManager.I.ShowPanel_NoWell(obj);
                                                return;
                                            }
                                        }
                                        CallAudioClipAccordingToObject(obj);
                                        ActionsQueueManager.I.AddAction(defaultAction, obj);


                                    }
                                    else if (obj.IsBarn)
                                    {
                                        // Unlike the other plant-like objects, a barn checks for a
                                        // reachable well at every state, not just one growth
                                        // stage.
                                        List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                                        if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                                        {
                                            ActionPanelsManager.I.ShowPanel_NoWell(obj);
                                            return;
                                        }
                                        CallAudioClipAccordingToObject(obj);
                                        ActionsQueueManager.I.AddAction(defaultAction, obj);

                                    }

                                    else if (obj.IsJackLantern)
                                    {
                                        // A jack lantern needs a reachable well only at its sprout
                                        // stage. At bed or tree stage its build or enable action
                                        // is queued straight away.
                                        if ((obj as JackLantern).state == JackLantern.State.sprout)
                                        {
                                            List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                                            if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                                            {
                                                ActionPanelsManager.I.ShowPanel_NoWell(obj);
                                                return;
                                            }
                                        }
                                        CallAudioClipAccordingToObject(obj);
                                        ActionsQueueManager.I.AddAction(defaultAction, obj);

                                    }
                                    else if (obj.IsChristmasTree)
                                    {
                                        // A Christmas tree checks for a well at its bed stage,
                                        // not at sprout as the other plants do.
                                        if ((obj as ChristmasTree).state == ChristmasTree.State.bed)
                                        {
                                            List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                                            if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                                            {
                                                ActionPanelsManager.I.ShowPanel_NoWell(obj);
                                                return;
                                            }
                                        }
                                        CallAudioClipAccordingToObject(obj);
                                        ActionsQueueManager.I.AddAction(defaultAction, obj);

                                    }
                                    else if (obj.IsChristmasBall)
                                    {
                                        // A Christmas ball follows the usual sprout-stage well
                                        // rule, unlike the Christmas tree above.
                                        if ((obj as ChristmasBall).state == ChristmasBall.State.sprout)
                                        {
                                            List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                                            if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                                            {
                                                ActionPanelsManager.I.ShowPanel_NoWell(obj);
                                                return;
                                            }
                                        }
                                        CallAudioClipAccordingToObject(obj);
                                        ActionsQueueManager.I.AddAction(defaultAction, obj);
                                    }
                                    else
                                    {
                                        // Every other object kind skips the well check entirely
                                        // once cost, route and workers have passed.
                                        CallAudioClipAccordingToObject(obj);
                                        ActionsQueueManager.I.AddAction(defaultAction, obj);
                                    }
                                }
                                
                            }
                        }
                    }
                }
                // Logs the action left at the end. The cancel path and every no-well return leave
                // before this line, so it does not appear for them.
                Debug.Log("defaultAction" + defaultAction);
            }
            else
            {
                // A null selection, or an object whose uiItem is disabled, passes null to the path
                // utility instead of an object and does nothing else.
                PathesUtility.I.HighlightPathesForObject(null);
            }
        }

        #endregion

        #region Game Logic Functions

        /// <summary>
        /// Plays one walk-start sound, chosen by which worker kind the cost needs, in the priority
        /// worker, then fireman, then wizard. A cost needing none of them plays nothing. Example: a
        /// cost with worker 0 and fireman 2 plays the fireman sound. The cost is recomputed from
        /// GetAvailableAction with ignoreCurrentAction true, so it can belong to a different action
        /// than the one being queued, such as when speed-up or heal replaced the default.
        /// </summary>
        void CallAudioClipAccordingToObject(BaseObject obj)
        {
            ResourcesAmount works = GetResourcesAmountForAction(GetAvailableAction(obj, true), obj);

            if (works.worker != 0){
                AudioManager.I.PlaySound(AudioClipId.sound_worker_start_walk);
            }else if(works.fireman != 0){
                AudioManager.I.PlaySound(AudioClipId.sound_fireman_start_walk);
            }else if(works.wizard != 0){
                AudioManager.I.PlaySound(AudioClipId.sound_druid_start_walk);
            }
        }

        /// <summary>
        /// Assigns through the property, so the selection event fires and OnSelectedObjectChanged
        /// runs its full chain for obj, including the cancel-on-repeat rule.
        /// </summary>
        public void SelectObject(BaseObject obj)
        {
            SelectedObject = obj;
        }

        /// <summary>
        /// Raises the selection event with null. OnSelectedObjectChanged then takes its else branch
        /// and only passes null to the path highlighter; the action queue is left untouched.
        /// </summary>
        public void ResetSelectedObject()
        {
            SelectedObject = null;
        }

        #endregion

        #region Make Action Functions

        /// <summary>
        /// Forwards obj to event_beforeObjectDestroyed subscribers, if there are any; with none,
        /// the call does nothing.
        /// </summary>
        public void BeforeObjectDestroyed(BaseMapObject obj)
        {
            if (event_beforeObjectDestroyed != null)
            {
                event_beforeObjectDestroyed (obj);
            }
        }
        /// <summary>
        /// Forwards obj to event_afterObjectCreated subscribers, if there are any.
        /// </summary>
        public void AfterObjectCreated(BaseMapObject obj)
        {
            if (event_afterObjectCreated != null)
            {
                event_afterObjectCreated (obj);
            }
        }

        /// <summary>
        /// Raises the same event as OnLevelStart, but with the caller's number and without clearing
        /// the selection.
        /// </summary>
        public void LevelStarted(int levelNumber)
        {
            if (event_levelStarted != null)
            {
                event_levelStarted(levelNumber);
            }
        }

        /// <summary>
        /// Falls back to the current selection when objToWork is null, and returns false if both
        /// are null. Only the worker counts of the action's cost are passed to ObjectsManager, so
        /// material costs never affect the route answer.
        /// </summary>
        public bool PathExists(ActionType action, BaseObject objToWork = null)
        {
            if (objToWork == null)
            {
                objToWork = selectedObject;
            }
            if (objToWork == null)
            {
                return false;
            }

            ResourcesAmount workersAmountForAction = GetWorkersAmountForAction(objToWork, action);
            return ObjectsManager.I.PathExists(objToWork, workersAmountForAction);
        }

        /// <summary>
        /// Uses the same fallback and null rule as PathExists, and the same worker-only amount. The
        /// answer comes from ObjectsManager.EnoughHealthWorkers.
        /// </summary>
        public bool EnoughHealthWorkers(ActionType action, BaseObject objToWork = null)
        {
            if (objToWork == null)
            {
                objToWork = selectedObject;
            }
            if (objToWork == null)
            {
                return false;
            }

            // count need workers for action
            ResourcesAmount workersAmountForAction = GetWorkersAmountForAction(objToWork, action);
            return ObjectsManager.I.EnoughHealthWorkers(objToWork, workersAmountForAction);
        }

        /// <summary>
        /// Returns what ObjectsManager computes for the worker part of the cost.
        /// OnSelectedObjectChanged calls it only after EnoughHealthWorkers has already returned
        /// false for the same action and object.
        /// </summary>
        public ResourcesAmount NeedHealthWorkersList(ActionType action, BaseObject objToWork = null)
        {
            if (objToWork == null)
            {
                objToWork = selectedObject;
            }

            // count need workers for action
            ResourcesAmount workersAmountForAction = GetWorkersAmountForAction(objToWork, action);
            return ObjectsManager.I.NeedHealthWorkersList(objToWork, workersAmountForAction);
        }

        /// <summary>
        /// Takes the full cost from GetResourcesAmountForAction and calls ResetAllButWorkers on
        /// that same instance before returning it, so callers get only the worker-type amounts. The
        /// parameter order here is object then action, the reverse of GetResourcesAmountForAction.
        /// </summary>
        public ResourcesAmount GetWorkersAmountForAction(BaseObject objToWork, ActionType action)
        {            
            // get current reqired resources 
            var workersAmount = GetResourcesAmountForAction(action, objToWork);
            workersAmount.ResetAllButWorkers();
            return workersAmount;
        }

        /// <summary>
        /// Cost lookup as a chain where the first match returns, so order matters. The hall take
        /// check and the speed-up, heal and repair cases come before the generic obstacle, build,
        /// enable and upgrade branches. It returns null only when no object is given and nothing is
        /// selected. Any combination that matches nothing gets a fresh empty ResourcesAmount.
        /// </summary>
        public ResourcesAmount GetResourcesAmountForAction(ActionType action, BaseObject obj = null)
        {
            if (obj == null)
            {
                obj = selectedObject;
            }
            if (obj == null)
            {
                return null;
            }
            if (obj.IsHall && action == ActionType.Act_Res_Take)
            {
                // A hall's take action costs its res_from amount. The initializer then sets worker
                // to 1, replacing any worker count copied from res_from. The matching reward in
                // GetReward is res_to.
                return new ResourcesAmount(((Hall)obj).res_from) {worker = 1};
            }
            if (obj.IsProductionBuilding && action == ActionType.Act_Obj_SpeedUpProduction)
            {
                // Speed-up has one flat cost from ObjectsDataManager, whatever the building's type
                // or level.
                return ObjectsDataManager.I.GetSpeedUpProductionCost();
            }
            // Heal is priced only when the house's workerDiseased flag is set. Example:
            // Act_Obj_HealWorker on a healthy house matches nothing below and returns the empty
            // default amount.
            if (obj.IsHouse || obj.IsWizardHouse || obj.IsFiremanHouse || obj.IsHumoristHouse)
            {
                if (obj.GetComponent<House>().workerDiseased && action == ActionType.Act_Obj_HealWorker)
                {
                    return ObjectsDataManager.I.GetHealWorkerCost();
                }
            }
            // Repair also has one flat cost, the same for every production building.
            if (obj.IsProductionBuilding && action == ActionType.Act_Obj_RepairBuilding)
            {
                return ObjectsDataManager.I.GetRepairBuildingCost();
            }
            // Hall takes were answered above, so this covers obstacle removal and taking from
            // plain resources. The cost is keyed by the object's own type.
            if (action == ActionType.Act_Obst_Remove || action == ActionType.Act_Res_Take)
            {
                // обработка кракена на правой крутилке - различие по дополнительной переменой из таблицы объектов
                if (obj.IsWaterlily && obj.additionalInfo_1 == 1)
                {
                    return ObjectsDataManager.I.GetRemoveKrakenCost();
                }
                if (obj.IsResource && obj.additionalInfo_3 == 44)
                {
                }
                return ObjectsDataManager.I.GetObstRemoveCost(obj.ObjectType);
            }
            // Most listed kinds are priced by their own type. A dead tree uses the tree-restore
            // cost and a tower uses the signal-tower burn cost. Any other object reaching the end
            // is cast to BuildingArea and priced by objToBuild, the type it will become. A
            // non-BuildingArea object there makes the cast throw InvalidCastException.
            if (action == ActionType.Act_Obj_Build)
            {
                if (obj.IsDeadTree)
                {
                    return ObjectsDataManager.I.GetTreeRestoreCost();
                }
                if (obj.IsGardenTree)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsQuest_tables)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsObst_gapr)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsObst_crystalr)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsStoneheadge)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsMagicTree)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsWaterColumn)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsBeeHives)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsMagicLamp)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsBarn)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsFishNet)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsTower)
                {
                    return ObjectsDataManager.I.GetSignalTowerBurnCost();
                }
                if (obj.IsWharf)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsPortal)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsAltar)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsStatue)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsLantern)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsCableway)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsCastle)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsJackLantern)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsChristmasTree)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                if (obj.IsChristmasBall)
                {
                    return ObjectsDataManager.I.GetBuildingCost(obj.ObjectType);
                }
                // For a building area, the price is for the building to be placed, not for the
                // placeholder object itself.
                ObjectType objType = ((BuildingArea)obj).objToBuild;
                return ObjectsDataManager.I.GetBuildingCost(objType); //Call GetBuildingCost, passing objToBuild id
            }

            // Only jack lanterns, Christmas trees and chest products have an enable cost. Any
            // other object falls through the remaining checks to the empty default amount.
            if (action == ActionType.Acr_Obj_Enable)
            {
                if (obj.IsJackLantern)
                {
                    return ObjectsDataManager.I.GetEnableCost(obj.ObjectType);
                }
                if (obj.IsChristmasTree)
                {
                    return ObjectsDataManager.I.GetEnableCost(obj.ObjectType);
                }
                if (obj.IsChestProduct)
                {
                    return ObjectsDataManager.I.GetChestProductOpenCost();
                }
            }

            // Each plant and quest kind has its own grow or quest cost. Anything left at the end
            // is cast to BaseBuilding and priced by its type and current level.
            if (action == ActionType.Act_Obj_Upgrade)
            {
                // if tree or another obj
                if (obj.IsGardenTree)
                {
                    return ObjectsDataManager.I.GetTreeGrowCost();
                }
                if (obj.IsQuest_tables)
                {
                    return ObjectsDataManager.I.GetTreeGrowCost2();
                }
                if (obj.IsBarn)
                {
                    return ObjectsDataManager.I.GetBarnCost();
                }
                if (obj.IsObst_gapr)
                {
                    return ObjectsDataManager.I.GetTreeGrowCost3();
                }
                if (obj.IsObst_crystalr)
                {
                    return ObjectsDataManager.I.GetTreeGrowCost4();
                }
                if (obj.IsJackLantern)
                {
                    return ObjectsDataManager.I.GetJackLanternGrowCost();
                }
                if (obj.IsChristmasTree)
                {
                    return ObjectsDataManager.I.GetChristmasTreeGrowCost();
                }
                if (obj.IsChristmasBall)
                {
                    return ObjectsDataManager.I.GetChristmasBallGrowCost();
                }
                // Quest kinds are recognized here by GameConsts checks on the object type, and the
                // cost lookup below receives the whole object rather than just its type.
                if (GameConsts.IsRock_pass(obj.ObjectType) ||
                    GameConsts.IsFlyship(obj.ObjectType) ||
                    GameConsts.IsGap(obj.ObjectType) ||
                    GameConsts.IsWall(obj.ObjectType) ||
                    GameConsts.IsDef_tower(obj.ObjectType) ||
                    GameConsts.IsRudnik(obj.ObjectType) ||
                    GameConsts.IsObelisk(obj.ObjectType) ||
                    GameConsts.IsHeaven_forge(obj.ObjectType) ||
                    GameConsts.IsCrystals(obj.ObjectType) ||
                    GameConsts.IsTables(obj.ObjectType) ||
                    GameConsts.IsKuvshin(obj.ObjectType))
                {
                    return ObjectsDataManager.I.GetQuestObjUpgradeCost(obj);
                }


                // else a building upgrade
                return ObjectsDataManager.I.GetUpgradeCost(obj.ObjectType, ((BaseBuilding)obj).level);

            }
            // Gremlins have a demolish cost only; other actions on a gremlin fall through to the
            // empty default.
            if (obj.IsGremlin && action == ActionType.Act_Obj_Demolish)
            {
                return ObjectsDataManager.I.GetGremlinKillCost();
            }
            // Work always costs exactly one worker, whatever the object; GetReward prices the
            // matching output for production buildings and farms.
            if (action == ActionType.Act_Obj_Work)
            {
                return new ResourcesAmount { worker = 1 };
            }

            //Default return value
            return new ResourcesAmount();
        }

        /// <summary>
        /// Mirrors the cost lookup for rewards, and the first match returns. There is no fallback
        /// to selectedObject here, so obj must be non-null. Any combination not matched falls to
        /// ObjectsDataManager by type and action.
        /// </summary>
        public ResourcesAmount GetReward(ActionType action, BaseObject obj)
        {
            if (obj.IsHall && action == ActionType.Act_Res_Take)
            {
                return new ResourcesAmount(((Hall)obj).res_to);
            }
            // Only obstacles get a removal reward here; removal on other kinds goes on to the
            // later checks.
            if (obj.IsObstacle && action == ActionType.Act_Obst_Remove)
            {
                return ObjectsDataManager.I.GetReward(obj.ObjectType, action);
            }
            // Production buildings and farms yield a reward only for Act_Obj_Work. Their other
            // actions continue to the checks below.
            if (obj.IsProductionBuilding || obj.IsFarm)
            {
                if (action == ActionType.Act_Obj_Work)
                {
                    return ObjectsDataManager.I.GetReward(obj.ObjectType, action);
                }
            }
            if (action == ActionType.Act_Obj_Build)
            {
                if (obj.IsHouse)
                {
                    return ObjectsDataManager.I.GetReward(obj.ObjectType, action);
                }
                // A building place is matched by its exact ObjectType, and it rewards what
                // objToBuild would give, read from its BuildingArea data.
                if (obj.ObjectType == ObjectType.Obj_BuildingPlace)
                {
                    ObjectType objToBuild = ((BuildingArea)obj).objToBuild;
                    return ObjectsDataManager.I.GetReward(objToBuild, action);
                }
            }
            // Any action on a gremlin, demolish included, gives an empty reward.
            if (obj.IsGremlin)
            {
                return new ResourcesAmount();
            }

            // Checked before the general upgrade rule, so an obelisk that needs wood yields
            // fifteen wood. Every other upgrade yields an empty amount.
            if (action == ActionType.Act_Obj_Upgrade && obj.IsObelisk && obj.GetComponent<QuestObject>().IsNeedWoodResource())
            {
                return new ResourcesAmount { wood = 15 };
            }
            if (action == ActionType.Act_Obj_Upgrade)
            {
                return new ResourcesAmount();
            }
            //Default return value
            return ObjectsDataManager.I.GetReward(obj.ObjectType, action);
        }

        #endregion

        #region Actions Logic

        /// <summary>
        /// Maps an object's kind and state to the single action a click should start. It returns
        /// Act_None when the object needs nothing, or when ignoreCurrentAction is false and a
        /// passive action is already running. The else-if chain tests kinds in order and only the
        /// first matching kind is examined, so an object passing two Is checks gets the earlier
        /// branch.
        /// </summary>
        public ActionType GetAvailableAction(BaseObject obj, bool ignoreCurrentAction)
        {
            ActionType availableAction = ActionType.Act_None;

            // With ignoreCurrentAction true, the running passive action is ignored and the
            // object's state alone decides. OnSelectedObjectChanged uses that first, then asks
            // again with false.
            if (obj.currentAction_passive != ActionType.Act_None && !ignoreCurrentAction)
            {
                return availableAction;
            }


            if (obj.IsObstacle)
            {
                availableAction = ActionType.Act_Obst_Remove;
            }
            else if (obj.IsResource)
            {
                availableAction = ActionType.Act_Res_Take;
            }
            else if (obj.IsBuildingPlace)
            {
                availableAction = ActionType.Act_Obj_Build;
            }
            else if (obj.IsProductionBuilding || obj.IsHouse || obj.IsFiremanHouse || obj.IsWizardHouse || obj.IsHumoristHouse || obj.IsHealerHouse)
            {
                // Buildings offer an action only while below maxLevel and while LevelDataManager
                // reports the type value one above the object's own. Otherwise they get Act_None,
                // even when broken or diseased. Inside that rule, broken beats diseased, which
                // beats upgrade. Example: level 1 of 3 and broken gives repair; level 3 of 3 gives
                // Act_None, which OnSelectedObjectChanged turns into speed-up, heal or repair.
                if (((BaseBuilding)obj).level < ((BaseBuilding)obj).maxLevel  &&
                    LevelDataManager.I.IsBuildingPresent(obj.ObjectType + 1))
                {
                    if (obj.IsProductionBuilding && obj.GetComponent<ProductionBuilding>().isBroken)
                    {
                        availableAction = ActionType.Act_Obj_RepairBuilding;
                    }
                    else if ((obj.IsHouse || obj.IsFiremanHouse || obj.IsWizardHouse || obj.IsHealerHouse) && obj.GetComponent<House>().countDiseased > 0 )
                    {
                        availableAction = ActionType.Act_Obj_HealWorker;
                    }
                    else
                    {
                        availableAction = ActionType.Act_Obj_Upgrade;
                    }
                }
            }
            else if (obj.IsFarm)
            {
                // A destroyed farm is rebuilt through an upgrade, and a farm whose production has
                // finished offers work. A farm still producing offers nothing.
                if (((Farm)obj).isDestroyed)
                {
                    availableAction = ActionType.Act_Obj_Upgrade;
                }
                else if (((Farm)obj).productionCompleted)
                {
                    availableAction = ActionType.Act_Obj_Work;
                }
            }
            else if (obj.IsLantern)
            {
                // A lantern offers building only while destroyed; a standing lantern returns
                // Act_None.
                if (((Lantern)obj).isDestroyed)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsDeadTree)
            {
                if (!((DeadTree)obj).isRestored)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsGardenTree)
            {
                GardenTree tree = (GardenTree)obj;
            // Bed offers build and sprout offers upgrade. Any later state returns Act_None.
            if (tree.state == GardenTree.State.bed)
                {
                    availableAction = ActionType.Act_Obj_Build;
                    
                }
                else if (tree.state == GardenTree.State.sprout)
                {
                    availableAction = ActionType.Act_Obj_Upgrade;
                }
            }
            else if (obj.IsBarn)
            {
                Barn tree = (Barn)obj;
                // Destroyed offers build and mid offers upgrade. Any other barn state returns
                // Act_None.
                if (tree.state == Barn.State.destroyed)
                {
                    availableAction = ActionType.Act_Obj_Build;

                }
                else if (tree.state == Barn.State.mid)
                {
                    availableAction = ActionType.Act_Obj_Upgrade;
                }
            }
            else if (obj.IsQuest_tables)
            {
                // Quest tables offer building only at the bed stage, and the cost side prices that
                // with GetBuildingCost.
                QuestTables tree = (QuestTables)obj;
                if (tree.state == QuestTables.State.bed)
                {
                    availableAction = ActionType.Act_Obj_Build;

                }
            }
            else if (obj.IsObst_gapr)
            {
                // This branch and the next read state through a QuestTables cast, so those objects
                // must be QuestTables instances or the cast throws InvalidCastException.
                QuestTables tree = (QuestTables)obj;
                if (tree.state == QuestTables.State.bed)
                {
                    availableAction = ActionType.Act_Obj_Build;

                }
            }
            else if (obj.IsObst_crystalr)
            {
                QuestTables tree = (QuestTables)obj;
                if (tree.state == QuestTables.State.bed)
                {
                    availableAction = ActionType.Act_Obj_Build;

                }
            }
            else if (obj.IsStoneheadge)
            {
                // This kind and the following restorable kinds offer Build until their own restore
                // flag is set, then return Act_None.
                Stoneheadge stone = (Stoneheadge)obj;
                if (!stone.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsMagicTree)
            {
                MagicTree magicTree = (MagicTree)obj;
                if (!magicTree.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsBeeHives)
            {
                Beehives beeHives = (Beehives)obj;
                if (!beeHives.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsMagicLamp)
            {
                MagicLamp magicLamp = (MagicLamp)obj;
                if (!magicLamp.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsFishNet)
            {
                FishNet fishNet = (FishNet)obj;
                if (!fishNet.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsTower)
            {
                Tower signalTower = (Tower)obj;
                if (!signalTower.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsWharf)
            {
                Wharf wharf = (Wharf)obj;
                if (!wharf.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsPortal)
            {
                // A portal uses its isActivated flag rather than a restore flag; once activated it
                // offers nothing.
                Portal portal = (Portal)obj;
                if (!portal.isActivated)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsAltar)
            {
                Altar altar = (Altar)obj;
                if (!altar.isRestored)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsStatue)
            {
                Statue statue = (Statue)obj;
                if (!statue.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsCableway)
            {
                Cableway cableway = (Cableway)obj;
                if (!cableway.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsWaterColumn)
            {
                WaterColumn column = (WaterColumn)obj;
                if (column.isDestroyed)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }
            else if (obj.IsHall)
            {
                // Halls and gremlins always offer their action, with no state check.
                availableAction = ActionType.Act_Res_Take;
            }
            else if (obj.IsGremlin)
            {
                availableAction = ActionType.Act_Obj_Demolish;
            }
            else if (obj.IsCastle)
            {
                Castle castle = (Castle)obj;
                if (!castle.isRestore)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
            }

            else if (obj.IsJackLantern)
            {
                // A jack lantern moves through bed, sprout and tree, offering build, upgrade and
                // enable in turn. Each has a matching entry in GetResourcesAmountForAction.
                JackLantern tree = (JackLantern)obj;
                if (tree.state == JackLantern.State.bed)
                {
                    availableAction = ActionType.Act_Obj_Build;

                }
                else if (tree.state == JackLantern.State.sprout)
                {
                    availableAction = ActionType.Act_Obj_Upgrade;
                }
                else if (tree.state == JackLantern.State.tree)
                {
                    availableAction = ActionType.Acr_Obj_Enable;
                }

            }

            else if (obj.IsChestProduct)
            {
                // A chest offers enable only while closed, and the cost side prices that with
                // GetChestProductOpenCost.
                ChestProduct tree = (ChestProduct)obj;
                if (tree.state == ChestProduct.State.close)
                {
                    availableAction = ActionType.Acr_Obj_Enable;

                }

            }
            else if (obj.IsChristmasTree)
            {
                ChristmasTree tree = (ChristmasTree)obj;
                if (tree.state == ChristmasTree.State.bed)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
                else if (tree.state == ChristmasTree.State.sprout)
                {
                    availableAction = ActionType.Act_Obj_Upgrade;
                }
                else if (tree.state == ChristmasTree.State.tree)
                {
                    availableAction = ActionType.Acr_Obj_Enable;
                }

            }
            else if (obj.IsChristmasBall)
            {
                ChristmasBall tree = (ChristmasBall)obj;
                if (tree.state == ChristmasBall.State.bed)
                {
                    availableAction = ActionType.Act_Obj_Build;
                }
                else if (tree.state == ChristmasBall.State.sprout)
                {
                    availableAction = ActionType.Act_Obj_Upgrade;
                }

            }

            else if (obj.IsRock_pass ||
                     obj.IsObelisk ||
                     obj.IsFlyship ||
                     obj.IsGap ||
                     obj.IsWall ||
                     obj.IsDef_tower ||
                     obj.IsRudnik ||
                     obj.IsHeaven_forge ||
                     obj.IsCrystals ||
                     obj.IsTables ||
                     obj.IsKuvshin)
            {
                // All quest kinds share QuestObject and offer upgrade until IsComplited is set.
                // Their cost comes from GetQuestObjUpgradeCost.
                QuestObject tree = (QuestObject)obj;
                if (!tree.IsComplited)
                {
                    availableAction = ActionType.Act_Obj_Upgrade;
                }

            }

            else if (obj.IsChestProduct)
            {
                ChestProduct tree = (ChestProduct)obj;
                if (tree.state == ChestProduct.State.close)
                {
                    availableAction = ActionType.Acr_Obj_Enable;

                }

            }

            // Still Act_None here when no kind matched or when the matched kind's state offers
            // nothing.
            return availableAction;

        }

        /// <summary>
        /// Falls back to the selection, and returns false when both it and obj are null. For garden
        /// trees, quest tables, gapr objects and barns, the well check runs whatever the state or
        /// action and shows the no-well panel as a side effect. After that, only the resource cost
        /// is compared; route and worker checks are not part of this answer.
        /// </summary>
        public bool CheckIfActionCanBeDone(ActionType action, BaseObject obj = null)
        {
            if (obj == null)
            {
                obj = selectedObject;
            }
            if (obj == null)
            {
                return false;
            }



            if (obj.IsGardenTree)
            {
                // Same reachable-water-column test as in OnSelectedObjectChanged. Here it is not
                // limited to the sprout stage, so a tree at any stage fails when no well can be
                // reached.
                List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                {
                    ActionPanelsManager.I.ShowPanel_NoWell(obj);
                    return false;
                }
            }
            if (obj.IsQuest_tables)
            {
                List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                {
                    ActionPanelsManager.I.ShowPanel_NoWell(obj);
                    return false;
                }
            }
            if (obj.IsObst_gapr)
            {
                List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                {
                    ActionPanelsManager.I.ShowPanel_NoWell(obj);

                    return false;
                }
            }
            if (obj.IsBarn)
            {
                List<WaterColumn> tempList = ObjectsManager.I.waterColumnsList.Where(a => !(a.isDestroyed)).ToList();
                if (tempList.Count == 0 || tempList.FirstOrDefault(x => ObjectsManager.I.PathExists(x, new ResourcesAmount { fireman = 1 }) == true) == null)
                {
                    ActionPanelsManager.I.ShowPanel_NoWell(obj);

                    return false;
                }
            }

            // obj is non-null by this point, so GetResourcesAmountForAction does not take its null
            // branch. The result is compared with Player.I.ResourcesHave through
            // IsEnoughResources.
            ResourcesAmount cost = GetResourcesAmountForAction(action, obj);
            return Player.I.ResourcesHave.IsEnoughResources(cost);
        }

        #endregion



        /// <summary>
        /// Runs the collection check every frame. Each item unlocks once, because its slot in
        /// collectionitemUnlock is set to 1 first and later frames then skip it.
        /// </summary>
        private void Update()
        {
            CheckCollectionItemUnlock();
        }
        /// <summary>
        /// For each collection resource held, meaning a count above zero, whose slot in
        /// Player.Instance.collectionitemUnlock is still below 1, it does the same steps. It marks
        /// the slot 1, increases findCollectItems, records the index as the latest found item, adds
        /// the index to collectionItemList if absent, sets showCollectItems and reports the item to
        /// the AchievementManager. Indices run from 0 to 13, so the array must hold at least
        /// fourteen entries. Example: coll_magic_wand going from 0 to 1 sets slot 7 on that frame.
        /// </summary>
        private void CheckCollectionItemUnlock()
        {
            int index = 0;
            // When several items appear in the same frame, the blocks run in index order, so
            // idcollectionitem ends as the highest newly found index.
            if(Player.I.ResourcesHave.coll_anchor>0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;

                // The AchievementManager is found by a scene search at unlock time. Since each
                // slot unlocks once, this search runs only on frames where an item is newly found.
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_anchor);
            }
            // Each later block repeats the same steps with the next index and its own resource
            // field and ObjectType, so adding an item means a new block and a larger unlock array.
            index = 1;
            if (Player.I.ResourcesHave.coll_crystal_ball > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_crystal_ball);
            }
            index = 2;
            if (Player.I.ResourcesHave.coll_figurinegnome > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_figurinegnome);
            }
            index = 3;
            if (Player.I.ResourcesHave.coll_fortification_book > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_fortification_book);
            }
            index = 4;
            if (Player.I.ResourcesHave.coll_harpy_helmet > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_harpy_helmet);
            }
            index = 5;
            if (Player.I.ResourcesHave.coll_kraken_tentacle > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_kraken_tentacle);
            }
            index = 6;
            if (Player.I.ResourcesHave.coll_magic_coral > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_magic_coral);
            }
            index = 7;
            if (Player.I.ResourcesHave.coll_magic_wand > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_magic_wand);
            }
            index = 8;
            if (Player.I.ResourcesHave.coll_shark_jaws > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_shark_jaws);
                Debug.LogError("CheckCollectionItemUnlock  EarnColl item " + index + " " + ObjectType.Res_coll_shark_jaws);
            }
            index = 9;
            if (Player.I.ResourcesHave.coll_standardvictory > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_standardvictory);
            }
            index = 10;
            if (Player.I.ResourcesHave.coll_troll_club > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_troll_club);
            }
            index = 11;
            if (Player.I.ResourcesHave.coll_troll_crown > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_troll_crown);
            }
            index = 12;
            if (Player.I.ResourcesHave.coll_troll_shield > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_troll_shield);
            }
            index = 13;
            if (Player.I.ResourcesHave.coll_wizards_hat > 0 && Player.Instance.collectionitemUnlock[index] < 1)
            {
                Player.Instance.collectionitemUnlock[index] = 1;
                ObjectsManager.Instance.findCollectItems++;
                ObjectsManager.Instance.idcollectionitem = index;
                if (!ObjectsManager.Instance.collectionItemList.Contains(index)) ObjectsManager.Instance.collectionItemList.Add(index);
                ObjectsManager.Instance.showCollectItems = true;
                FindObjectOfType<AchievementManager>().EarnCollectionItem(index, ObjectType.Res_coll_wizards_hat);
            }
        }

        private void OnGUI()
        {

        }

    }
}
