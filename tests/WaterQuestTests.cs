/*
 * Plays single levels to check firemen carrying water, trees and balls that grow, quest objects
 * upgraded stage by stage, restorable objects, portals and cableways. Objects are looked up by id
 * on ObjectsManager, and resources are granted straight to the player before clicking. Work clicks
 * an object and waits until its job leaves the task queue, Until advances game time in half-second
 * slices, and Offered reads which action the game logic would give an object, Act_None meaning
 * nothing is left to do. Task progress is read from TaskManager.taskHaveAmount by task index.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    /// <summary>Firemen and water, growing plants, quests, restorable objects, portals and cableways.</summary>
    public class WaterQuestTests
    {
        private static BaseMapObject Obj(int id)
        {
            // The cast throws if the id names an object that is not a BaseMapObject.
            return (BaseMapObject)ObjectsManager.I.GetObjectById(id);
        }

        private static void Give(ResourcesAmount resources)
        {
            Player.I.AddResources(resources);
        }

        /// <summary>Lets game time pass until done holds (or the time is up); returns done.</summary>
        private static bool Until(Func<bool> done, float seconds = 40f)
        {
            // Up to seconds times two waits of half a second; the result is returned rather than
            // asserted, so callers can add their own message.
            for (float t = 0; t < seconds && !done(); t += 0.5f)
            {
                Game.Do("wait 0.5");
            }
            return done();
        }

        /// <summary>Clicks the object, checks the job was queued and waits until it is finished.</summary>
        private static void Work(int id)
        {
            BaseMapObject obj = Obj(id);
            obj.uiItem.SimulateClick();
            Assert.True(obj.IsInTaskQueue, "no job queued on #" + id);
            // obj == null also ends the wait, since Unity makes a destroyed object compare equal
            // to null.
            Assert.True(Until(() => obj == null || !obj.IsInTaskQueue), "job on #" + id + " not finished");
        }

        private static ActionType Offered(BaseObject obj)
        {
            return GameLogicManager.I.GetAvailableAction(obj, false);
        }

        [Fact]
        public void AFiremanFetchesWaterAtTheWellAndWatersTheGardenTree()
        {
            Game.Level(6);
            GardenTree tree = (GardenTree)Obj(4);
            WaterColumn well = ObjectsManager.I.waterColumnsList.Single();
            int grown = Player.I.gardentreeFullCount;

            // The first job plants the tree as a sprout; the second click needs water, so a
            // fireman appears and joins the well's queue.
            Work(4);
            Assert.Equal(GardenTree.State.sprout, tree.state);

            tree.uiItem.SimulateClick();
            Fireman fireman = null;
            Assert.True(Until(() => (fireman = UnityEngine.Object.FindObjectOfType<Fireman>()) != null, 5));
            Assert.Same(fireman, well.queue.Single());
            // The bucket shows, the fireman gets water and leaves the queue; the tree then grows,
            // the counter rises by one, task 0 counts it and the fireman is switched off without
            // water.
            Assert.True(Until(() => well.bucket.activeSelf, 10));
            Assert.True(Until(() => fireman.haveWater, 10));
            Assert.Empty(well.queue);
            Assert.True(Until(() => tree.state == GardenTree.State.tree));
            Assert.Equal("garden_tress_1", tree.spriteObject.CurrentSprite.name);
            Assert.Equal(grown + 1, Player.I.gardentreeFullCount);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
            Assert.True(Until(() => !fireman.gameObject.activeSelf));
            Assert.False(fireman.haveWater);
        }

        [Fact]
        public void FiremenQueueAtOneWellAndTheBarnIsBuiltThenUpgradedUntilItsGeeseLeave()
        {
            Game.Level(43);
            // Two watering jobs at once send two firemen to the one well: the first stands at
            // waterPoint and the second waits at a work point from index 2 on, without water.
            Give(new ResourcesAmount { wood = 10 });
            GardenTree tree = (GardenTree)Obj(8);
            Barn barn = (Barn)Obj(5);
            BaseMapObject geese = Obj(6);
            WaterColumn well = ObjectsManager.I.waterColumnsList.Single();
            Work(8);

            tree.uiItem.SimulateClick();
            barn.uiItem.SimulateClick();
            Assert.True(Until(() => well.queue.Count == 2, 2));
            Fireman first = well.queue[0];
            Fireman second = well.queue[1];
            Assert.Same(well.waterPoint, first.waterColumnWorkPoint);
            Assert.Contains(second.waterColumnWorkPoint, well.workPoints.Skip(2));
            Assert.True(Until(() => well.bucket.activeSelf, 10));
            Assert.False(second.haveWater);
            Assert.True(Until(() => first.haveWater, 10));
            Assert.Equal(new[] { second }, well.queue);

            // Once both jobs end the queue is empty, every work point is free, and the barn at mid
            // state still has its geese.
            Assert.True(Until(() => tree.state == GardenTree.State.tree && barn.state == Barn.State.mid));
            Assert.Empty(well.queue);
            Assert.True(well.workPoints.All(p => p.IsFree));
            Assert.Contains(geese, ObjectsManager.I.objectsList);

            // Upgrading the barn to full removes the geese from objectsList at once; the object
            // itself is destroyed within two seconds.
            Work(5);
            Assert.Equal(Barn.State.full, barn.state);
            Assert.Equal("barn_2", barn.spriteObject.CurrentSprite.name);
            Assert.DoesNotContain(geese, ObjectsManager.I.objectsList);
            Assert.True(Until(() => geese == null, 2));
            Assert.Equal(1, TaskManager.I.taskHaveAmount[1]);
        }

        [Fact]
        public void WithoutAReachableWellTheNoWellPanelShowsUntilTheWellIsRestored()
        {
            Game.Level(15);
            GardenTree tree = (GardenTree)Obj(10);
            WaterColumn well = (WaterColumn)Obj(3);
            Work(10);

            // On level 15 the well is destroyed, so watering is refused with the panel text, no
            // job is queued and no food is spent.
            int food = Player.I.ResourcesHave.food;
            tree.uiItem.SimulateClick();
            Assert.Contains("\"A fireman needs a well he can reach!\"", Game.Do("wait 0.2", "screen"));
            Assert.False(tree.IsInTaskQueue);
            Assert.Equal(food, Player.I.ResourcesHave.food);

            // Two wood and three stone pay for restoring the well (id 3); restored, it shows its
            // intact sprite, counts for task 0 and watering then works.
            Give(new ResourcesAmount { wood = 2, stone = 3 });
            Work(3);
            Assert.False(well.isDestroyed);
            Assert.Equal("water_column_1", well.spriteObject.CurrentSprite.name);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);

            Work(10);
            Assert.Equal(GardenTree.State.tree, tree.state);
        }

        [Fact]
        public void AChristmasBallIsPlantedThenWateredIntoAToy()
        {
            Game.Level(29);
            Give(new ResourcesAmount { food = 2 });
            ChristmasBall ball = (ChristmasBall)Obj(8);

            // The first job plants the ball; Offered then gives an upgrade, and the second job
            // waters it into the toy sprite.
            Work(8);
            Assert.Equal(ChristmasBall.State.sprout, ball.state);
            Assert.Equal(ActionType.Act_Obj_Upgrade, Offered(ball));

            Work(8);
            Assert.Equal(ChristmasBall.State.tree, ball.state);
            Assert.Equal("toy", ball.spriteObject.CurrentSprite.name);
        }

        [Fact]
        public void EachQuestTableGivesOneTableAndTheFourthOpensTheRockPass()
        {
            Game.Level(30);
            Give(new ResourcesAmount { wood = 8 });
            QuestObject rockPass = (QuestObject)Obj(11);
            // Each of the four signs gives one table and moves to sign_(i+2), so the first shows
            // sign_2; the rock pass reveals objectList[i] and stays at stage1 until the fourth
            // table, when it is stage3 and complete.
            int[] tables = { 4, 6, 7, 8 };
            for (int i = 0; i < tables.Length; i++)
            {
                Work(tables[i]);
                Assert.Equal(i + 1, Player.I.ResourcesHave.table);
                Assert.Equal("sign_" + (i + 2), Obj(tables[i]).spriteObject.CurrentSprite.name);
                Assert.True(rockPass.objectList[i].activeSelf);
                Assert.Equal(i < 3 ? QuestObject.State.stage1 : QuestObject.State.stage3, rockPass.state);
            }
            Assert.True(rockPass.IsComplited);
            Assert.Equal(ActionType.Act_None, Offered(rockPass));
            Assert.True(TaskManager.I.taskHaveAmount[0] >= 1);
        }

        [Fact]
        public void EachRiftAdvancesTheGapToItsLastStage()
        {
            Game.Level(36);
            Give(new ResourcesAmount { food = 8 });
            QuestObject gap = (QuestObject)Obj(7);
            // Each rift adds one gapr and one stage: stage1 + 1 after the first, stage1 + 4 after
            // the fourth, which completes the gap; task 1 counts all four.
            int[] rifts = { 4, 6, 8, 9 };
            for (int i = 0; i < rifts.Length; i++)
            {
                Work(rifts[i]);
                Assert.Equal(i + 1, Player.I.ResourcesHave.gapr);
                Assert.Equal(QuestObject.State.stage1 + i + 1, gap.state);
            }
            Assert.True(gap.IsComplited);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
            Assert.Equal(4, TaskManager.I.taskHaveAmount[1]);
        }

        /// <summary>Level 54: the gap, the jug and the rifts; each lookup reads the row of the object's stage.</summary>
        [Fact]
        public void AQuestUpgradeFindsItsRowOnEveryLookup()
        {
            // The same lookups are repeated four times, so each one must still give 6, unchanged
            // by the lookups before it.
            Game.Level(54);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(6, ObjectsDataManager.I.GetActionTime(ObjectType.Obj_Gap, ActionType.Act_Obj_Upgrade));
                Assert.Equal(6, ObjectsDataManager.I.GetActionTime(ObjectType.Obj_Kuvshin, ActionType.Act_Obj_Upgrade));
            }
            Assert.Equal(1, ObjectsDataManager.I.GetTreeGrowCost3().fireman);
            Assert.Equal(1, ObjectsDataManager.I.GetTreeGrowCost4().fireman);
        }

        [Theory]
        [InlineData(31, "9 9 9 9", QuestObject.State.stage5)]
        [InlineData(32, "6 6 6", QuestObject.State.stage4)]
        [InlineData(34, "5 7", QuestObject.State.stage3)]
        [InlineData(35, "7 7", QuestObject.State.stage3)]
        public void AQuestObjectIsUpgradedStageByStageToCompletion(int level, string clicks, QuestObject.State last)
        {
            Game.Level(level);
            Give(new ResourcesAmount { food = 10, stone = 10, gem = 10, octopus = 3 });
            // "9 9 9 9" means four jobs on id 9; the last id in the list is the quest object,
            // which must not be complete before any job.
            int[] ids = clicks.Split(' ').Select(int.Parse).ToArray();
            QuestObject quest = (QuestObject)Obj(ids.Last());
            foreach (int id in ids)
            {
                Assert.False(quest.IsComplited);
                Work(id);
            }
            // The final stage may come shortly after the last job, so up to five seconds are
            // allowed.
            Assert.True(Until(() => quest.state == last, 5));
            Assert.True(quest.IsComplited);
            Assert.Equal(ActionType.Act_None, Offered(quest));
            Assert.True(TaskManager.I.taskHaveAmount[0] >= 1);
        }

        [Fact]
        public void TheCrystalsShineTheirRaysOnlyWhenAllAreUpgraded()
        {
            Game.Level(33);
            // Two crystalr pay for both crystals; after the first upgrade its ray's LineRenderer
            // stays off, and both rays turn on only once the second is upgraded.
            Give(new ResourcesAmount { crystalr = 2 });
            QuestObject first = (QuestObject)Obj(5);
            QuestObject second = (QuestObject)Obj(7);

            Work(5);
            Assert.Equal(QuestObject.State.stage2, first.state);
            Assert.False(first.objectList[1].GetComponent<LineRenderer>().enabled);

            Work(7);
            Assert.True(first.objectList[1].GetComponent<LineRenderer>().enabled);
            Assert.True(second.objectList[1].GetComponent<LineRenderer>().enabled);
            Assert.True(TaskManager.I.taskHaveAmount[0] >= 1);
            // The octopus position after both upgrades is the start; three seconds later it must
            // be nearer the point (1781, -288).
            Vector3 goal = first.octopus.transform.position;
            Game.Do("wait 3");
            Assert.True(Vector3.Distance(first.octopus.transform.position, new Vector3(1781, -288f)) < Vector3.Distance(goal, new Vector3(1781, -288f)));
        }

        [Theory]
        [InlineData(11, "", "3 6", 0, 1)]
        [InlineData(16, "5 5", "7", 0, 2)]
        [InlineData(18, "3", "5", 6, 1)]
        [InlineData(19, "4", "6", 0, 1)]
        [InlineData(20, "", "3 7", 0, 2)]
        [InlineData(21, "", "4 7", 0, 2)]
        [InlineData(22, "5", "6", 0, 1)]
        [InlineData(23, "", "6", 7, 1)]
        [InlineData(24, "", "7", 0, 1)]
        public void ARestoredObjectCountsForItsTaskAndItsCreatureLeaves(int level, string before, string restore, int creatureId, int tasks)
        {
            // Each row gives the level, ids worked first, ids that must end restored, the creature
            // id (0 for none) and how many tasks to check; level 16 works id 5 twice, then
            // restores 7 and checks tasks 0 and 1.
            Game.Level(level);
            Give(new ResourcesAmount { food = 20, wood = 20, stone = 20, gem = 20 });
            BaseMapObject creature = creatureId > 0 ? Obj(creatureId) : null;
            // RemoveEmptyEntries drops the blank left by an empty before list, so "" + " " + "3 6"
            // gives just 3 and 6.
            foreach (string id in (before + " " + restore).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Work(int.Parse(id));
            }
            foreach (string id in restore.Split(' '))
            {
                // A restored object must be offered Act_None within two seconds of its job.
                Assert.True(Until(() => Offered(Obj(int.Parse(id))) == ActionType.Act_None, 2), "#" + id + " not restored");
            }
            for (int i = 0; i < tasks; i++)
            {
                Assert.True(TaskManager.I.taskHaveAmount[i] >= 1, "task " + i);
            }
            if (creatureId > 0)
            {
                // It goes (its collider off at once, destroyed half a second of game time later).
                Assert.DoesNotContain(creature, ObjectsManager.I.objectsList);
                Assert.False(creature.GetComponent<Collider>().enabled);
            }
        }

        /// <summary>
        /// Each row gives the level, the station and partner ids, the gem id, and the wood, stone
        /// and gems granted for the station's job.
        /// </summary>
        [Theory]
        [InlineData(25, 6, 7, 8, 0, 0, 2)]
        [InlineData(27, 5, 6, 7, 6, 2, 0)]
        public void AUnitCrossingAnActivatedPortalOrRepairedCablewayIsCarriedToTheOtherEnd(int level, int station, int partner, int gemId, int wood, int stone, int gems)
        {
            Game.Level(level);
            Give(new ResourcesAmount { wood = wood, stone = stone, gem = gems });
            BaseMapObject gem = Obj(gemId);

            // Before the station works the gem is unreachable: the click shows the no-way text and
            // queues nothing.
            gem.uiItem.SimulateClick();
            Assert.Contains("\"There is no way there!\"", Game.Do("wait 0.2", "screen"));
            Assert.False(gem.IsInTaskQueue);

            Work(station);
            foreach (BaseMapObject end in new[] { Obj(station), Obj(partner) })
            {
                Assert.True(end is Portal ? (end as Portal).isActivated : (end as Cableway).isRestore);
                Assert.Equal(ActionType.Act_None, Offered(end));
            }
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);

            // The worker from the station job must be gone first, so the Worker found later
            // belongs to the gem job.
            Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<Worker>() == null, 10));
            gem.uiItem.SimulateClick();
            bool carried = false;
            Vector3? last = null;
            // Frames are stepped one by one, up to 1000, until the gem is taken; a move from x
            // below 600 to x above 800 between two consecutive frames counts as being carried.
            for (int frame = 0; frame < 1000 && gem != null; frame++)
            {
                EngineHost.Step();
                Worker worker = UnityEngine.Object.FindObjectOfType<Worker>();
                Vector3? now = worker == null ? (Vector3?)null : worker.transform.position;
                carried |= last.HasValue && now.HasValue && last.Value.x < 600 && now.Value.x > 800;
                last = now;
            }
            Assert.True(gem == null, "the gem was not taken");
            Assert.True(carried, "the worker walked across instead of being carried");
        }

        [Fact]
        public void TheJugHiddenUntilBuiltIsDrawnOnceBuilt()
        {
            Game.Level(34);
            Give(new ResourcesAmount { food = 10, gem = 10 });
            // The jug has no sprite line on screen until jobs on ids 5 and 7 are done; it then
            // shows its stage 2 sprite and takes clicks.
            Assert.DoesNotContain("sprite kuvshin", Game.Do("screen"));
            Work(5);
            Work(7);
            Assert.Contains("sprite kuvshin_stage_2  [click: Kuvshin(Clone)]", Game.Do("wait 0.1", "screen"));
        }
    }
}
