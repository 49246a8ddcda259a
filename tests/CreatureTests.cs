/*
 * Plays creature encounters on shipped levels and checks their outcome on objects, resources,
 * profile counters, task progress and animator states. Its WaitFor advances the engine one frame
 * at a time with EngineHost.Step, so it stops on the first frame the condition holds instead of
 * overshooting by a half-second step. Objects are addressed by their per-level ObjectID; Click
 * only taps an object's UI item, and time passes only through Step or Game.Do waits. Have reads
 * the player's current resources. Steps aimed at UI, such as menu buttons or a creature's click
 * zone, go through Game.Do commands by object name.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    /// <summary>
    /// Wizards against trolls and sleepyheads, ferns and waterlilies, chest products and their
    /// collection items, gremlins and the walking chest, on the shipped levels that hold them.
    /// </summary>
    public class CreatureTests
    {
        /// <summary>
        /// t grows by EngineHost.FrameTime per Step, so at most seconds / FrameTime frames run. The
        /// assertion after the loop fails the test when done still does not hold, and it accepts a
        /// condition that became true on the very last frame.
        /// </summary>
        private static void WaitFor(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += EngineHost.FrameTime)
            {
                EngineHost.Step();
            }
            Assert.True(done());
        }

        /// <summary>
        /// This throws on a missing ID or a wrong type, which fails the test; null entries are
        /// skipped.
        /// </summary>
        private static T Obj<T>(int id) where T : BaseObject
        {
            return (T)ObjectsManager.I.objectsList.First(o => o != null && o.ObjectID == id);
        }

        private static void Click(int id)
        {
            Obj<BaseObject>(id).uiItem.SimulateClick();
        }

        /// <summary>
        /// A property, so each use reads Player.I.ResourcesHave afresh rather than a value saved at
        /// the start of the test.
        /// </summary>
        private static ResourcesAmount Have
        {
            get { return Player.I.ResourcesHave; }
        }

        [Fact]
        public void AWizardCastKillsTheTrollWithButterfliesAndTheSleepyheadAndFreesTheWayPastThem()
        {
            // Level 8: troll (id 5) before a gem (id 6), sleepyhead (id 7) before a gem (id 9).
            Game.Level(8);
            Troll troll = Obj<Troll>(5);
            Sleepyhead sleepyhead = Obj<Sleepyhead>(7);
            // Taking objects 3 and 4 brings food to exactly 6, which is awaited before the troll
            // is tapped.
            Click(3);
            Click(4);
            WaitFor(() => Have.food == 6, 10);

            // The butterflies effect object, found by name, must appear within 15 s, and the troll
            // must be gone 5 s after.
            troll.uiItem.SimulateClick();
            WaitFor(() => GameObject.Find("EffectButterflies(Clone)") != null, 15);
            WaitFor(() => troll == null, 5);
            // Counted once, though the troll is de-initialised at its death and again when the cast ends.
            WaitFor(() => TaskManager.I.taskHaveAmount[0] == 1, 5);
            Assert.Equal(1, Player.I.TrollFullCount);

            // Gem 6, behind the troll, is collected once the troll is gone; its leaving
            // objectsList is the sign.
            Click(6);
            WaitFor(() => !ObjectsManager.I.objectsList.Any(o => o != null && o.ObjectID == 6), 10);

            // The sleepyhead was reached past the troll; the gem behind it can be reached once it has gone.
            ResourcesAmount worker = new ResourcesAmount { worker = 1 };
            // PathExists is asked for one worker through a ResourcesAmount holding worker 1;
            // before the sleepyhead is dealt with, gem 9 has no path.
            Assert.False(ObjectsManager.I.PathExists(Obj<BaseObject>(9), worker));
            sleepyhead.uiItem.SimulateClick();
            // The sleepyhead counts toward task 1 within 25 s and its animator is in the sleepDead
            // state, after which gem 9 is reachable.
            WaitFor(() => TaskManager.I.taskHaveAmount[1] == 1, 25);
            Assert.True(sleepyhead.animator.GetCurrentAnimatorStateInfo(0).IsName("sleepDead"));
            Assert.True(ObjectsManager.I.PathExists(Obj<BaseObject>(9), worker));
        }

        [Fact]
        public void AFireman_sHonkOpensTheFernAndTheWorkerWaitingAtItGoesOn()
        {
            // Level 14: a fern (id 5) on the only road to the wood (id 6).
            Game.Level(14);
            Obstacle fern = Obj<Obstacle>(5);
            // A worker sent to the wood brings nothing in 5 s and the fern stays closed, so the
            // fern blocks the road.
            Click(6);
            Game.Do("wait 5");
            Assert.Equal(0, Have.wood);
            Assert.False(fern.IsOpened);

            // Tapping the fern opens it within 10 s and counts toward task 0; the waiting worker
            // then gets the 3 wood without a new tap.
            fern.uiItem.SimulateClick();
            WaitFor(() => fern.IsOpened, 10);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[0]);
            WaitFor(() => Have.wood == 3, 10);
            // The opened fern is not destroyed and stays on the level.
            Assert.True(fern != null);
        }

        [Fact]
        public void AWaterlilyFirstLosesItsKrakenAndBlocksOnThenClearsAndCounts()
        {
            // Level 16: a waterlily with its kraken (id 5) on the road to the wood (id 6).
            Game.Level(16);
            Obstacle lily = Obj<Obstacle>(5);
            // Objects 3 and 4 give at least 4 food before the lily is tapped.
            Click(3);
            Click(4);
            WaitFor(() => Have.food >= 4, 10);

            lily.uiItem.SimulateClick();
            // The first tap only removes the kraken child. The lily still sits in its path point's
            // PointObjects and in objectsList, so it still blocks, and no task is counted.
            WaitFor(() => lily.transform.Find("kraken") == null, 12);
            Assert.Contains(lily, lily.ObjectPathPoint.PointObjects);
            Assert.Contains(lily, ObjectsManager.I.objectsList);
            Assert.Equal(0, TaskManager.I.taskHaveAmount[0]);

            Game.Do("wait 3");
            // After 3 s a second tap clears the lily: task 0 counts 1 and the path point no longer
            // holds it, so the wood can be reached.
            lily.uiItem.SimulateClick();
            WaitFor(() => TaskManager.I.taskHaveAmount[0] == 1, 12);
            Assert.DoesNotContain(lily, lily.ObjectPathPoint.PointObjects);
            Click(6);
            WaitFor(() => Have.wood == 3, 10);
        }

        /// <summary>Level 37: two food, the wood on the road (id 5), then the chest (id 6): 3 gems and the anchor.</summary>
        private static ChestProduct OpenTheChest()
        {
            // Waits for at least 5 food and for the wood (object 5) to leave objectsList before
            // the chest is tapped.
            Click(3);
            Click(4);
            Click(5);
            WaitFor(() => Have.food >= 5 && !ObjectsManager.I.objectsList.Any(o => o != null && o.ObjectID == 5), 20);
            ChestProduct chest = Obj<ChestProduct>(6);
            chest.uiItem.SimulateClick();
            // The chest's state becomes empty once it is opened; 3 s more pass before its products
            // are read.
            WaitFor(() => chest.state == ChestProduct.State.empty, 10);
            Game.Do("wait 3");
            return chest;
        }

        private static Obstacle[] Products(ChestProduct chest)
        {
            // Products are the objects whose transform's parent is the chest; Cast throws
            // InvalidCastException if one of them is not an Obstacle.
            return ObjectsManager.I.objectsList.Where(o => o != null && o.transform.parent == chest.transform).Cast<Obstacle>().ToArray();
        }

        [Fact]
        public void AnOpenedChestGivesItsRewardAndItsCollectionItemWhichUnlocksAndShowsInTheCollection()
        {
            Game.Level(37);
            ChestProduct chest = OpenTheChest();
            Obstacle[] products = Products(chest);
            // OrderBy sorts by enum value, so creation order does not matter; the expected array
            // is written in that order, Res_Gem before Res_coll_anchor.
            Assert.Equal(new[] { ObjectType.Res_Gem, ObjectType.Res_coll_anchor }, products.Select(p => p.ObjectType).OrderBy(t => t));
            // The opening runs to its end, whose sound plays.
            Assert.Contains(AudioManager.I.GetComponents<AudioSource>(), a => a.clip != null && a.clip.name == "meduse");
            // additionalInfo_3 is 3 on the gem product, matching the 3 gems it adds below.
            Assert.Equal(3, products.First(p => p.ObjectType == ObjectType.Res_Gem).additionalInfo_3);

            foreach (Obstacle product in products)
            {
                product.uiItem.SimulateClick();
            }
            // Taking both products gives 3 gems and sets the first collection flag,
            // collectionitemUnlock[0], to 1; the anchor also counts as one coll_anchor.
            WaitFor(() => Have.gem == 3 && Player.I.collectionitemUnlock[0] == 1, 15);
            Assert.Equal(1, Have.coll_anchor);
            // The item's quoted description is in the screen dump a second later.
            Assert.Contains("\"An old anchor from a sunken ship.\"", Game.Do("wait 1", "screen"));

            // The collection is reached through the pause menu, the map with its confirmation and
            // then the collection button, with waits between. The collection screen then shows the
            // anchor's sprite with click target Item_anchor.
            string collection = Game.Do("click PauseButton", "wait 1", "click PauseMap", "wait 1", "click ConfirmYes", "wait 3",
                "click CollectionButton", "wait 3", "screen");
            Assert.Contains("sprite coll_anchor  [click: Item_anchor]", collection);
        }

        [Fact]
        public void AChestWhoseCollectionItemIsUnlockedGivesOnlyItsReward()
        {
            Game.Level(37);
            // The flag is set before the restart through the pause menu, so the level starts again
            // with the item unlocked; the clicks after ConfirmYes close the start screens.
            Player.I.collectionitemUnlock[0] = 1;
            Game.Do("click PauseButton", "wait 1", "click PauseRestart", "wait 1", "click ConfirmYes", "wait 1",
                "click StartOk", "wait 1", "click DialogSkipButton", "wait 1", "click StartMessageOk", "wait 1");
            ChestProduct chest = OpenTheChest();
            // Only the gem comes out of the chest.
            Assert.Equal(new[] { ObjectType.Res_Gem }, Products(chest).Select(p => p.ObjectType));
        }

        /// <summary>Level 12: the gremlin appears and the tutorial about it is closed.</summary>
        private static Gremlin MeetTheGremlin()
        {
            Game.Level(12);
            // There is no gremlin at level start; one appears within 15 s, and its tutorial tip is
            // dismissed by name.
            Assert.Null(UnityEngine.Object.FindObjectOfType<Gremlin>());
            WaitFor(() => UnityEngine.Object.FindObjectOfType<Gremlin>() != null, 15);
            Game.Do("click TutorialTip", "click TutorialOkButton");
            return UnityEngine.Object.FindObjectOfType<Gremlin>();
        }

        [Fact]
        public void AGremlinStealsTheMill_sProductIntoItsSpawnAndComesBackAfterItsDelay()
        {
            Gremlin gremlin = MeetTheGremlin();
            ProductionBuilding mill = Obj<ProductionBuilding>(4);
            // Within 5 s the gremlin carries a resource, and that resource is the very product of
            // the mill (ID 4).
            WaitFor(() => gremlin.IsHaveResource, 5);
            Obstacle stolen = gremlin.m_CurrentResource;
            Assert.Same(mill.product, stolen);
            Assert.True(gremlin.transform.position.x > 300);

            // Left alone, the gremlin goes within 10 s and the stolen product is destroyed with
            // it. Food stays at 2 and task 2 at 0.
            WaitFor(() => gremlin == null, 10);
            Assert.True(stolen == null);
            Assert.Equal(2, Have.food);
            // Not driven off: remove_gremlins stays.
            Assert.Equal(0, TaskManager.I.taskHaveAmount[2]);
            // A new gremlin appears within 15 s.
            WaitFor(() => UnityEngine.Object.FindObjectOfType<Gremlin>() != null, 15);
        }

        [Fact]
        public void AFiremanDrivesTheGremlinOffItPaysBackWhatItCarriesAndCountsThenItComesBack()
        {
            Gremlin gremlin = MeetTheGremlin();
            // The tap is made while the gremlin carries a resource and its animator is in
            // ReturnToSpawn.
            WaitFor(() => gremlin.IsHaveResource && gremlin.animator.GetCurrentAnimatorStateInfo(0).IsName("ReturnToSpawn"), 5);
            Game.Do("click GremlinClickZone");
            // Clicking GremlinClickZone queues a Demolish action aimed at the gremlin.
            Assert.Contains(ActionsQueueManager.I.actionsInProgress, a => a.target == gremlin && a.action == ActionType.Act_Obj_Demolish);

            WaitFor(() => gremlin == null, 15);
            // Driven off, the gremlin leaves food at 4, 2 more than an escape leaves, and the
            // drive-away counter and task 2 each become 1.
            Assert.Equal(4, Have.food);
            Assert.Equal(1, Player.I.GremlinFullCount);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[2]);
            WaitFor(() => UnityEngine.Object.FindObjectOfType<Gremlin>() != null, 15);
        }

        [Fact]
        public void AGremlinCaughtWhilePickingUpWaitsForTheFiremanWhoDrivesItOff()
        {
            Gremlin gremlin = MeetTheGremlin();
            // Tapped while m_IsResourcePickUp is set, the gremlin holds still.
            WaitFor(() => gremlin.m_IsResourcePickUp, 5);
            Game.Do("click GremlinClickZone");
            Vector3 caught = gremlin.transform.position;
            Game.Do("wait 1");
            // Assert.Equal uses Vector3.Equals, which compares each component exactly, so the
            // position must not move at all in that second.
            Assert.Equal(caught, gremlin.transform.position);
            Fireman fireman = UnityEngine.Object.FindObjectOfType<Fireman>();
            // The fireman's animator reaches honk within 10 s, and then the gremlin goes.
            WaitFor(() => fireman.animator.GetCurrentAnimatorStateInfo(0).IsName("honk"), 10);
            WaitFor(() => gremlin == null, 15);
            Assert.Equal(1, Player.I.GremlinFullCount);
        }

        [Fact]
        public void AGremlinThatHasWalkedItsPassesGoesHomeFromWhereverItTurns()
        {
            // A one-shot first point: the second turn is at the patrol's other point, not the spawn.
            Game.Level(12);
            // The change is made on the level's enemy data before the gremlin appears.
            EnemyManager.I.enemies[0].path.points[0].isOneShot = true;
            WaitFor(() => UnityEngine.Object.FindObjectOfType<Gremlin>() != null, 15);
            Gremlin gremlin = UnityEngine.Object.FindObjectOfType<Gremlin>();
            // With m_IsCanTakeResource false the gremlin cannot steal, so it only walks its
            // passes.
            gremlin.m_IsCanTakeResource = false;

            // Its UI item is switched off within 10 s, and it is destroyed within 5 s after.
            WaitFor(() => !gremlin.uiItem.gameObject.activeSelf, 10);
            WaitFor(() => gremlin == null, 5);
        }

        [Fact]
        public void TheWalkingChestAppearsOncePatrolsAndOpensOnTheThirdTap()
        {
            Game.Level(45);
            Game.Do("wait 20");
            // For the first 20 s there is no chest; it appears within 15 s more and is the only
            // enemy instance EnemyManager holds.
            Assert.Null(UnityEngine.Object.FindObjectOfType<Chest>());
            WaitFor(() => UnityEngine.Object.FindObjectOfType<Chest>() != null, 15);
            Chest chest = UnityEngine.Object.FindObjectOfType<Chest>();
            Assert.Same(chest, EnemyManager.I.enemyInstances.Values.Single());
            Vector3 start = chest.transform.position;
            Game.Do("wait 4");
            // 4 s later there is still one chest and its x has changed, so it moves.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<Chest>());
            Assert.NotEqual(start.x, chest.transform.position.x);

            // A new ResourcesAmount is built from Have before the taps, as the base for the
            // differences below.
            ResourcesAmount before = new ResourcesAmount(Have);
            Game.Do("click ChestClickZone", "click ChestClickZone");
            // Two taps leave the chest standing; the third opens it, and it is gone within 3 s.
            Assert.True(chest != null);
            Game.Do("click ChestClickZone");
            WaitFor(() => chest == null, 3);
            // Each of food, wood, stone and gem rises by 3 to 6, so the reward may vary within
            // that range.
            Assert.InRange(Have.food - before.food, 3, 6);
            Assert.InRange(Have.wood - before.wood, 3, 6);
            Assert.InRange(Have.stone - before.stone, 3, 6);
            Assert.InRange(Have.gem - before.gem, 3, 6);
            // The game timer, which outlives the level, keeps no handler of the dead chest.
            Delegate handlers = (Delegate)typeof(AppTimer).GetField("event_GameTimeScaleChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(AppTimer.I);
            // The field is read by name by reflection and is null when nothing is subscribed;
            // otherwise no handler in its invocation list may target a Chest. GetField gives null
            // for an unknown name and GetValue then throws, so the name must match the field
            // exactly.
            Assert.True(handlers == null || !handlers.GetInvocationList().Any(d => d.Target is Chest));
        }

        /// <summary>A profile that has driven four gremlins away: an escape adds none, the fifth drive-away earns the trophy.</summary>
        [Fact]
        public void OnlyTheGremlinsDrivenAwayCountTowardTheTrophy()
        {
            Gremlin gremlin = MeetTheGremlin();
            // The counter is set to 4 after the gremlin appears, and this gremlin is left to
            // escape.
            Player.I.GremlinFullCount = 4;
            WaitFor(() => gremlin == null, 15);
            // After Load the count is still 4 and Gremlin100 is 0, so the escape raised neither.
            Player.I.Load();
            Assert.Equal(4, Player.I.GremlinFullCount);
            Assert.Equal(0, Player.I.achievements[(int)AchievementType.Gremlin100]);

            WaitFor(() => UnityEngine.Object.FindObjectOfType<Gremlin>() != null, 15);
            gremlin = UnityEngine.Object.FindObjectOfType<Gremlin>();
            // The next gremlin's click zone is tapped half a second after it is found.
            Game.Do("wait 0.5", "click GremlinClickZone");
            WaitFor(() => gremlin == null, 15);
            // The fifth drive-away shows the "Gremlin Hunter" trophy on screen; after Load the
            // count is 5 and Gremlin100 is 1.
            Assert.Contains("\"Gremlin Hunter\"", Game.Do("screen"));
            Player.I.Load();
            Assert.Equal(5, Player.I.GremlinFullCount);
            Assert.Equal(1, Player.I.achievements[(int)AchievementType.Gremlin100]);
        }
    }
}
