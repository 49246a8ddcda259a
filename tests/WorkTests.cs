/*
 * Runs shipped levels under xUnit. Each test loads a level with Game.Level, taps map objects by
 * their level-file id through the small helpers, and moves time on with Game.Do waits. It then
 * checks player resources, task counters, the job queue, panels and the text of the screen dump.
 * The helpers read the shared singletons ObjectsManager, Player and ActionsQueueManager, so every
 * test calls Game.Level before using them. A wait of 0.1 only lets a hint draw. The longer waits
 * must cover walking and working before the asserts run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TimeManagerEngine.Tests
{
    /// <summary>
    /// Units sent to work by taps on the map objects of shipped levels: gather, clear, build,
    /// upgrade, trade, the checks on the way (each with its panel) and the cancel of a queued job.
    /// Objects are named by their id in the level file.
    /// </summary>
    public class WorkTests
    {
        /// <summary>
        /// Casts the first object with the id. First throws when no object has that id, so use
        /// OnMap for objects that should be gone.
        /// </summary>
        private static BaseMapObject Obj(int id)
        {
            return (BaseMapObject)ObjectsManager.I.objectsList.First(o => o.ObjectID == id);
        }

        /// <summary>
        /// Checks presence without throwing, which is how gathered or cleared objects are shown to
        /// have left the map.
        /// </summary>
        private static bool OnMap(int id)
        {
            return ObjectsManager.I.objectsList.Any(o => o.ObjectID == id);
        }

        /// <summary>
        /// Clicks the object's uiItem, so the same checks and panels run as for a real tap. It
        /// throws first if the id is gone.
        /// </summary>
        private static void Tap(int id)
        {
            Obj(id).uiItem.SimulateClick();
        }

        /// <summary>
        /// Read through Player.I on every access, so each assert sees the totals at that moment.
        /// </summary>
        private static ResourcesAmount Have
        {
            get { return Player.I.ResourcesHave; }
        }

        /// <summary>
        /// Counts waiting and running jobs together, so a job counts once whether it has started or
        /// not. A result of 0 means nothing was queued or everything finished.
        /// </summary>
        private static int Jobs
        {
            get { return ActionsQueueManager.I.actionsQueue.Count + ActionsQueueManager.I.actionsInProgress.Count; }
        }

        [Fact]
        public void AGatherWalksAWorkerThereAndBackAndTheHudRisesByTheReward()
        {
            Game.Level(1);
            // The first house's first worker is tracked: it must appear and leave home at the tap,
            // then hide again once back.
            Unit worker = ObjectsManager.I.housesList[0].workers[0];
            Tap(3);
            // The screen dump quotes text labels, hence the escaped quotes in the asserts.
            string hint = Game.Do("wait 0.1", "screen");
            Assert.Contains("\"Food\"", hint);
            Assert.Contains("\"Needs:\"", hint);
            Assert.Contains("\"Gives:\"", hint);
            Assert.True(worker.gameObject.activeSelf);
            Assert.False(worker.isAtHome);

            // After 5 seconds the gather is over: object 3 is gone and food reads 3.
            string screen = Game.Do("wait 5", "screen");
            Assert.False(OnMap(3));
            Assert.False(worker.gameObject.activeSelf);
            Assert.Equal(3, Have.food);
            // The HUD dump puts the food icon and then its number on an indented line. The \r?\n
            // pattern accepts either line ending.
            Assert.Matches(new Regex("resurses_food_1\r?\n    \"3\""), screen);
            // Task counter 0 follows the same food total of 3.
            Assert.Equal(3, TaskManager.I.taskHaveAmount[0]);
        }

        [Fact]
        public void APlaceForAHumoristHouseGivesItsHumorist()
        {
            Game.Level(28);
            Tap(2);
            string hint = Game.Do("wait 0.1", "screen");
            Assert.Contains("\"Place for a humorist house\"", hint);
            // The Gives: section must list the humorist head icon and the amount 1 on consecutive
            // lines.
            Assert.Matches(new Regex("\"Gives:\"\r?\n *sprite ico_head_humorist\r?\n *\"1\""), hint);
        }

        [Fact]
        public void AHintStillShownWhenTheLevelIsLeftNoLongerListensToTheResources()
        {
            Game.Level(1);
            Tap(3);
            // Leaves through pause and confirm while the hint is still open, then waits for the
            // level to close.
            Game.Do("wait 0.1", "click PauseButton", "wait 1", "click PauseMap", "wait 1", "click ConfirmYes", "wait 2");
            // Reads the private event field by reflection. A null delegate means no handlers and
            // is treated as an empty list.
            System.Delegate handlers = (System.Delegate)typeof(Player).GetField("event_resourcesAmountChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Player.I);
            Assert.DoesNotContain(handlers?.GetInvocationList() ?? new System.Delegate[0], h => h.Target is CollectionPanelDescritpion);
        }

        [Fact]
        public void ClearingAStoneIsPaidAtTheTapAndOpensTheRoad()
        {
            Game.Level(1);
            Tap(3);
            // The gather of id 3 yields the 3 food that the stone's cost needs.
            Game.Do("wait 5");
            Tap(5);
            // Cost is taken at the tap, before any work: 3 - 2 = 1.
            Assert.Equal(1, Have.food);
            Assert.Contains("\"Stone\"", Game.Do("wait 0.1", "screen"));

            Game.Do("wait 8");
            Assert.False(OnMap(5));
            Assert.Equal(2, Have.stone);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[1]);
            // A non-empty path from point 2 to point 9 shows the stone no longer blocks the road.
            Assert.NotEmpty(PathGraph.I.CalculatePath(PathGraph.I.GetPathPointById(2), PathGraph.I.GetPathPointById(9), false));
        }

        /// <summary>The place lies beyond the stone, so the stone goes first.</summary>
        [Fact]
        public void ANewHouseOnItsBuildingPlaceAddsItsWorker()
        {
            Game.Level(1);
            Tap(3);
            Tap(4);
            // 14 seconds covers the gathers of ids 3 and 4 before the stone is tapped.
            Game.Do("wait 14");
            Tap(5);
            Game.Do("wait 8");
            // Wood 3 is exactly the place's price, so it drops to 0 at the tap.
            Assert.Equal(3, Have.wood);
            Tap(6);
            Assert.Contains("\"Place for a worker house\"", Game.Do("wait 0.1", "screen"));
            Assert.Equal(0, Have.wood);

            Game.Do("wait 12");
            // Obj(6) now returns the house standing on the place's id.
            House built = (House)Obj(6);
            Assert.Equal(ObjectType.Obj_House01, built.ObjectType);
            Assert.Contains(built, ObjectsManager.I.housesList);
            Assert.Single(built.workers);
            Assert.Equal(2, Have.worker);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[2]);
        }

        /// <summary>Level 42: the gem (id 3) and the wood (id 4) pay for the wizard house on its building place (id 2).</summary>
        [Fact]
        public void ANewWizardHouseKeepsTheProfile_sWizardCountAtItsCap()
        {
            Game.Level(42);
            // Starting the count at 100 sets the capped case. The new wizard house must leave it
            // at 100.
            Player.I.WizardFullCount = 100;
            Tap(3);
            Tap(4);
            Game.Do("wait 15");
            Tap(2);
            Game.Do("wait 20");
            Assert.Equal(ObjectType.Obj_WizardHouse01, Obj(2).ObjectType);
            Assert.Equal(100, Player.I.WizardFullCount);
        }

        [Fact]
        public void AnUpgradedHouseKeepsItsWorkersAndAddsOne()
        {
            Game.Level(4);
            Tap(3);
            Tap(4);
            Tap(7);
            Game.Do("wait 6");
            House old = (House)Obj(1);
            // Kept so the same unit can be found in the upgraded house afterwards.
            Unit carried = old.workers[0];
            Tap(1);
            // Upgrade cost is taken at the tap, leaving wood 1 and stone 0.
            Assert.Equal(1, Have.wood);
            Assert.Equal(0, Have.stone);

            Game.Do("wait 12");
            House upgraded = (House)Obj(1);
            Assert.Equal(ObjectType.Obj_House02, upgraded.ObjectType);
            Assert.Equal(2, upgraded.workers.Count);
            Assert.Contains(carried, upgraded.workers);
            Assert.Same(upgraded, carried.objectHouse);
            // The old House instance has left housesList. Obj(1) now returns the new one.
            Assert.DoesNotContain(old, ObjectsManager.I.housesList);
            Assert.Equal(4, Have.worker);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[1]);
        }

        [Fact]
        public void AnUpgradedMillKeepsItsProductWhichStillPays()
        {
            Game.Level(13);
            Tap(3);
            Tap(9);
            Tap(4);
            Tap(7);
            Game.Do("wait 14");
            // The product must exist before the upgrade so its identity can be compared
            // afterwards.
            BaseObject product = ((ProductionBuilding)Obj(2)).product;
            Assert.NotNull(product);
            Tap(2);
            Game.Do("wait 12");

            ProductionBuilding upgraded = (ProductionBuilding)Obj(2);
            Assert.Equal(ObjectType.Obj_Mill02, upgraded.ObjectType);
            Assert.Same(product, upgraded.product);
            // The same product now hangs under the upgraded mill's transform.
            Assert.Same(upgraded.transform, product.transform.parent);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[1]);
            int food = Have.food;
            ((BaseMapObject)product).uiItem.SimulateClick();
            Game.Do("wait 5");
            // Collecting the carried-over product still pays 2 food.
            Assert.Equal(food + 2, Have.food);
        }

        /// <summary>
        /// The hall takes its offer at the tap; at the finish HandleWorkFinished takes and gives it
        /// back, which leaves the stock as it was even when the player then holds
        /// less than the offer.
        /// </summary>
        [Fact]
        public void TheHallTradesItsOfferAndAWorkerForItsPrice()
        {
            Game.Level(1);
            Tap(4);
            Game.Do("wait 5");
            // Tapping the hall (id 1) opens a Market trade and queues exactly one job.
            Tap(1);
            Assert.Contains("\"Market\"", Game.Do("wait 0.1", "screen"));
            Assert.Equal(1, Have.wood);
            Assert.Equal(1, Jobs);

            Game.Do("wait 5");
            Assert.Equal(0, Jobs);
            // Wood reads 1 both at the tap and after the finish, while food rises to 2.
            Assert.Equal(1, Have.wood);
            Assert.Equal(2, Have.food);
            Assert.Equal(2, TaskManager.I.taskHaveAmount[0]);
            Assert.True(OnMap(1));
        }

        [Fact]
        public void TheChecksStopTheJobEachWithItsPanelInTheCodesOrder()
        {
            Game.Level(1);
            NoResourcesPanel panel = ActionPanelsManager.I.noResourcesPanel;
            // With no food, the stone's tap shows the no-resources panel: food icon, amount 2,
            // second slot hidden.
            Tap(5);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("resurses_food_1", panel.icon[0].iconSprite.CurrentSprite.name);
            Assert.Equal("2", panel.textValue[0].text);
            Assert.False(panel.icon[1].gameObject.activeSelf);

            // Beyond the stone, with the only worker ill: the road is checked before health.
            House house = ObjectsManager.I.housesList[0];
            house.SetDisease();
            // Id 7 lies beyond the stone, so the road check refuses first and highlights path
            // point 9 instead of opening the panel.
            Tap(7);
            Assert.Contains("\"There is no way there!\"", Game.Do("wait 0.1", "screen"));
            Assert.False(panel.gameObject.activeSelf);
            Assert.Contains(PathGraph.I.GetPathPointById(9), PathesUtility.I.highlightedPoints);
            // Clicking the map clears the highlighted points.
            Game.Do("click Map");
            Assert.Empty(PathesUtility.I.highlightedPoints);

            // Id 3 is reachable, so the health check refuses now: builder icon, 1 needed, nothing
            // queued.
            Tap(3);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("ico_head_builder", panel.icon[0].iconSprite.CurrentSprite.name);
            Assert.Equal("1", panel.textValue[0].text);
            Assert.Equal(0, Jobs);

            house.HealWorker();
            // After healing, the same tap queues one job.
            Tap(3);
            Assert.Equal(1, Jobs);
        }

        [Fact]
        public void AnIllWorkerLeavesTooFewHealthyOnesForATwoWorkerJob()
        {
            Game.Level(38);
            House house = (House)Obj(1);
            Tap(5);
            Tap(8);
            // 30 seconds covers both jobs. By then one of the house's workers is ill.
            Game.Do("wait 30");
            Assert.Equal(8, Have.food);
            Assert.Equal(1, house.countDiseased);
            // With one worker ill, the panel asks for 1 more worker and no job is queued.
            Tap(9);
            NoResourcesPanel panel = ActionPanelsManager.I.noResourcesPanel;
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("1", panel.textValue[0].text);
            Assert.Equal(0, Jobs);
        }

        [Fact]
        public void WateringASproutNeedsAWellThatAFiremanCanReach()
        {
            Game.Level(15);
            Tap(10);
            // The first tap and the 8-second wait turn id 10 into a sprout. The second tap is
            // refused with a hint and nothing queued.
            Game.Do("wait 8");
            Assert.Equal(GardenTree.State.sprout, ((GardenTree)Obj(10)).state);
            Tap(10);
            Assert.Contains("\"A fireman needs a well he can reach!\"", Game.Do("wait 0.1", "screen"));
            Assert.Equal(0, Jobs);
        }

        /// <summary>
        /// ObjectsDataManager built act_remove_or for Obst_coll_anchor (it tested the Res_coll_
        /// forms and appended the tier suffix): free, staffed by no unit, paying nothing.
        /// </summary>
        [Fact]
        public void ACollectibleObstacleIsPricedTimedAndPaidByItsRemoveRow()
        {
            Game.Level(1);
            // Reads the data rows directly, without a tap: cost food 2 and worker 1, time 4,
            // reward 1 Res_coll_anchor.
            ResourcesAmount cost = ObjectsDataManager.I.GetObstRemoveCost(ObjectType.Obst_coll_anchor);
            Assert.Equal(2, cost.food);
            Assert.Equal(1, cost.worker);
            Assert.Equal(4, ObjectsDataManager.I.GetActionTime(ObjectType.Obst_coll_anchor, ActionType.Act_Obst_Remove));
            Assert.Equal(1, ObjectsDataManager.I.GetReward(ObjectType.Obst_coll_anchor, ActionType.Act_Obst_Remove)[ResourceType.Res_coll_anchor]);
        }

        [Fact]
        public void ASecondTapOnAQueuedJobCancelsItAndRefunds()
        {
            Game.Level(1);
            Tap(3);
            Game.Do("wait 5");
            Tap(4);
            Game.Do("wait 0.1");
            // The only worker is busy, so the stone's job waits in actionsQueue. Its 2 food is
            // still taken at the tap.
            Tap(5);
            Assert.Equal(1, Have.food);
            Assert.Single(ActionsQueueManager.I.actionsQueue);

            // A second tap on the queued stone cancels it: the 2 food comes back and the passive
            // action resets.
            Tap(5);
            Assert.Equal(3, Have.food);
            Assert.Empty(ActionsQueueManager.I.actionsQueue);
            Assert.Equal(ActionType.Act_None, Obj(5).currentAction_passive);
            // After 10 seconds the stone is still there, so the cancelled job never ran.
            Game.Do("wait 10");
            Assert.True(OnMap(5));
        }

        /// <summary>Level 31: the octopus (id 4) then the food (id 5), queued for the one worker.</summary>
        [Fact]
        public void AQuestItemIsCarriedHomeBeforeItsWorkerTakesTheNextJob()
        {
            Game.Level(31);
            Tap(4);
            Tap(5);
            // Two seconds in, the dump shows the bag with the octopus icon under it.
            Assert.Matches(new Regex("sprite bag\r?\n  sprite res_octopus\r?\n"), Game.Do("wait 2", "screen"));
            Game.Do("wait 12");
            Assert.Equal(1, Have.octopus);
            // Both the octopus and the food arrive, the food after the octopus is carried home.
            Assert.Equal(3, Have.food);
        }

        /// <summary>Level 3: the big stone (id 6) takes the house's two workers and gives stone 4.</summary>
        [Fact]
        public void AJobDoneByTwoWorkersPaysItsRewardOnce()
        {
            Game.Level(3);
            Tap(2);
            Tap(3);
            Tap(4);
            Game.Do("wait 15");
            Assert.Equal(4, Have.stone);
            // The big stone takes both workers. The 20-second wait covers the work.
            Tap(6);
            string screen = Game.Do("wait 20", "screen");
            // Stone goes from 4 to 8: the reward of 4 is paid once, not once per worker.
            Assert.Equal(8, Have.stone);
            Assert.Matches(new Regex("resurses_stone_1\r?\n    \"8\""), screen);
        }
    }
}
