/*
 * Drives shipped levels through the game's command layer and checks how buildings behave as game
 * time passes. Each test loads a level with Game.Level and picks objects out of
 * ObjectsManager.I.objectsList by type or by ObjectID. It taps them through Click and lets time
 * pass with Game.Do("wait ...") or WaitFor. It then asserts on the objects, the player's
 * resources, profile counters and task progress. Text returned by Game.Do("screen") is searched
 * for sprite and icon names, to check what the player would see. Level numbers and object IDs
 * refer to the level data, so a change to a level's layout can break these tests.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    /// <summary>Buildings over time: production, farms, the altar, the humorist, breakdowns, disease.</summary>
    public class BuildingTests
    {
        /// <summary>
        /// First throws when no object of that type is on the level, which fails the test; with
        /// several it takes the first in list order. Null entries are skipped before ObjectType is
        /// read, and the cast throws if the object found is not a T.
        /// </summary>
        private static T Find<T>(ObjectType type) where T : BaseObject
        {
            return (T)ObjectsManager.I.objectsList.First(o => o != null && o.ObjectType == type);
        }

        /// <summary>
        /// IDs are per level; First throws when the ID is absent, for instance after the object has
        /// been collected and left the list.
        /// </summary>
        private static BaseObject ById(int id)
        {
            return ObjectsManager.I.objectsList.First(o => o != null && o.ObjectID == id);
        }

        /// <summary>
        /// The tap goes through the object's UI item, as a player's would. The wait is formatted
        /// with the invariant culture so that 0.1 stays "0.1" under a comma-decimal culture.
        /// </summary>
        private static void Click(BaseObject obj, float wait)
        {
            obj.uiItem.SimulateClick();
            Game.Do("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Lets game time pass in half seconds until done; fails after the given seconds.</summary>
        private static void WaitFor(Func<bool> done, float seconds)
        {
            // done is checked before every half-second step, so nothing waits if it already holds.
            // With seconds 13 it is checked at 0, 0.5 … 12.5 and 13 s, and the assertion fails on
            // the check at 13 s, so at most 13 s of game time passes.
            for (float waited = 0; !done(); waited += 0.5f)
            {
                Assert.True(waited < seconds, "still waiting after " + seconds + " s");
                Game.Do("wait 0.5");
            }
        }

        [Fact]
        public void AProductionBuildingProducesAndStartsAgainOnlyWhenItsProductIsTaken()
        {
            Game.Level(14);
            ProductionBuilding sawmill = Find<ProductionBuilding>(ObjectType.Obj_Sawmill01);
            // Its work animation plays while it works.
            Game.Do("wait 0.2");
            // The short wait before this lets the level's first frames run, so the sawmill has
            // begun its first cycle.
            Assert.True(sawmill.workAnim.cycleParts[0].anims[0].Playing);

            // The first product must come within 13 s; the half-second steps make this an upper
            // bound, not an exact cycle time.
            WaitFor(() => sawmill.product != null, 13);
            BaseObject product = sawmill.product;
            Assert.Equal(ObjectType.Res_Wood, product.ObjectType);
            // The screen dump lists the wood with its click target under the sawmill's Obstacle
            // child, so the product sits on the building itself.
            Assert.Contains("res_wood  [click: Sawmill01(Clone)/Obstacle(Clone)]", Game.Do("screen"));

            // A whole cycle more: the product still stands there alone.
            Game.Do("wait 14");
            // Same is a reference check, so a replaced product would fail it.
            // GetComponentsInChildren(false) counts only active Obstacles, so exactly one product
            // is shown after the extra cycle.
            Assert.Same(product, sawmill.product);
            Assert.Single(sawmill.GetComponentsInChildren<Obstacle>(false));

            int wood = Player.I.ResourcesHave.wood;
            // The 4 s wait gives the collection time to finish before the checks.
            Click(product, 4);
            // Compared with == rather than Assert.Null so that the engine's overloaded equality
            // decides, under which a destroyed object equals null though the reference is still
            // held.
            Assert.True(product == null);
            // Each wood product taken here adds 2 to the player's wood.
            Assert.Equal(wood + 2, Player.I.ResourcesHave.wood);
            Assert.True(sawmill.product == null);
            // Only once the product is gone does the sawmill start its next cycle, again within 13
            // s.
            WaitFor(() => sawmill.product != null, 13);
        }

        [Fact]
        public void AFarmRipensIsHarvestedAndStartsAgainAndARuinedFarmIsRebuiltFirst()
        {
            // Level 9 has a working farm (ID 2) and a ruined one (ID 5).
            Game.Level(9);
            Farm farm = (Farm)ById(2);
            Farm ruined = (Farm)ById(5);
            Assert.True(ruined.isDestroyed);

            // The farm ripens within 20 s, when its sprite becomes farm_strawberry. Harvesting
            // gives 3 food, clears productionCompleted and puts it back to farm_norn.
            WaitFor(() => farm.productionCompleted, 20);
            Assert.Equal("farm_strawberry", farm.spriteObject.CurrentSprite.name);
            int food = Player.I.ResourcesHave.food;
            Click(farm, 6);
            Assert.Equal(food + 3, Player.I.ResourcesHave.food);
            Assert.False(farm.productionCompleted);
            Assert.Equal("farm_norn", farm.spriteObject.CurrentSprite.name);

            // The ruined farm grows nothing until a worker rebuilds it with 3 wood.
            Assert.Equal(0f, ruined.timeSinceLastProduct);
            // timeSinceLastProduct is exactly 0, so the ruined farm's timer has not advanced.
            // Object 4 is tapped and given 4 s before the ruined farm, so its result is in hand
            // when the rebuild is ordered. The farm then gets 10 s.
            Click(ById(4), 4);
            Click(ruined, 10);
            Assert.False(ruined.isDestroyed);
            // The rebuild counts one toward the level's task at index 1.
            Assert.Equal(1, TaskManager.I.taskHaveAmount[1]);
            // Once rebuilt it ripens like the other farm.
            WaitFor(() => ruined.productionCompleted, 20);
        }

        [Fact]
        public void ARestoredAltarProducesStoneGemAndWoodInTurn()
        {
            Game.Level(13);
            Altar altar = Find<Altar>(ObjectType.Obj_Altar);
            // Objects 4, 7 and 6 are tapped in turn with 4 s each. After 15 s more, the altar, not
            // yet restored, still has no product.
            Click(ById(4), 4);
            Click(ById(7), 4);
            Click(ById(6), 4);
            Game.Do("wait 15");
            Assert.Null(altar.product);

            // Tapping the altar restores it, shown by the altar_normal sprite.
            Click(altar, 8);
            Assert.Equal("altar_normal", altar.spriteObject.CurrentSprite.name);
            // The products come one at a time in this fixed order; each must appear within 16 s
            // and be taken before the next.
            foreach (ObjectType kind in new[] { ObjectType.Res_Stone, ObjectType.Res_Gem, ObjectType.Res_Wood })
            {
                WaitFor(() => altar.product != null, 16);
                Assert.Equal(kind, altar.product.ObjectType);
                // Enum.Parse maps the ObjectType name, such as Res_Stone, to the ResourceType
                // member of the same name. It throws if ResourceType has no such member, so the
                // two enums' names must match.
                ResourceType resource = (ResourceType)Enum.Parse(typeof(ResourceType), kind.ToString());
                int had = Player.I.ResourcesHave[resource];
                Click(altar.product, 4);
                // Each altar product adds exactly 1 of its resource.
                Assert.Equal(had + 1, Player.I.ResourcesHave[resource]);
            }
        }

        [Fact]
        public void AHumoristDoublesTheRateAndTheRewardOfABuildingForTwentySeconds()
        {
            // Level 58 holds both a mill and a mine.
            Game.Level(58);
            ProductionBuilding mill = Find<ProductionBuilding>(ObjectType.Obj_Mill01);
            // Main offers the humorist where no upgrade is: not on the mine, which has a second tier.
            Assert.True(mill.m_HumoristIcon.activeSelf);
            Assert.False(Find<ProductionBuilding>(ObjectType.Obj_Mine01).m_HumoristIcon.activeSelf);

            // With only 0.1 s of wait, this checks that the speed-up is queued as an action in
            // progress aimed at the mill, before the humorist arrives.
            Click(mill, 0.1f);
            Assert.Contains(ActionsQueueManager.I.actionsInProgress, a => a.target == mill && a.action == ActionType.Act_Obj_SpeedUpProduction);
            WaitFor(() => mill.CurrentHumorist != null, 6);
            // The arrival time is kept to measure the humorist's stay at the end.
            float arrived = Time.time;
            Assert.True(mill.m_ActiveHumoristIcon.activeSelf);

            // The first product may have been under way before the humorist came, so it is taken
            // and only the next full cycle is timed.
            WaitFor(() => mill.product != null, 12);
            Click(mill.product, 0);
            WaitFor(() => mill.product == null, 4);
            float start = Time.time;
            WaitFor(() => mill.product != null, 12);
            // The next product comes 5.5 to 7 s after the last was taken; the range allows for the
            // half-second polling.
            Assert.InRange(Time.time - start, 5.5f, 7f);
            // The product carries RewardMultiplier 2, and taking it adds 4 food.
            Assert.Equal(2, mill.product.RewardMultiplier);
            int food = Player.I.ResourcesHave.food;
            Click(mill.product, 4);
            Assert.Equal(food + 4, Player.I.ResourcesHave.food);

            // Twenty seconds of work, then the humorist goes home.
            WaitFor(() => mill.CurrentHumorist == null, 30);
            // Measured from arrival, the stay lies between 20 and 24 s, the margin covering the
            // polling steps.
            Assert.InRange(Time.time - arrived, 20f, 24f);
        }

        [Fact]
        public void ABrokenBuildingStopsUntilAWorkerRepairsItAndTheRepairCounts()
        {
            Game.Level(58);
            ProductionBuilding mine = Find<ProductionBuilding>(ObjectType.Obj_Mine01);
            // On level 58 the mine breaks on its own within 25 s; the broken icon is active and
            // also appears in the screen dump.
            WaitFor(() => mine.isBroken, 25);
            Assert.True(mine.brokenIcon.activeSelf);
            Assert.Contains("icon_broken_building", Game.Do("screen"));
            // A product made before the breakdown is taken, so the check after 20 s proves that
            // nothing new was produced while broken.
            if (mine.product != null)
            {
                Click(mine.product, 4);
            }
            Game.Do("wait 20");
            Assert.True(mine.product == null);

            // The repair counter is compared by difference, so it is read before the tap.
            int repairs = Player.I.repairbuildingFullCount;
            // The repair is queued as an action aimed at the mine. It must end within 14 s, clear
            // the icon, count one toward task 1 and raise the counter by one.
            Click(mine, 0.1f);
            Assert.Contains(ActionsQueueManager.I.actionsInProgress, a => a.target == mine && a.action == ActionType.Act_Obj_RepairBuilding);
            WaitFor(() => !mine.isBroken, 14);
            Assert.False(mine.brokenIcon.activeSelf);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[1]);
            Assert.Equal(repairs + 1, Player.I.repairbuildingFullCount);
            // Once repaired, the mine produces again within 18 s.
            WaitFor(() => mine.product != null, 18);
        }

        [Fact]
        public void ABreakSendsTheHumoristAwayAndAWorkshopStopsTheBreakdowns()
        {
            Game.Level(58);
            ProductionBuilding mill = Find<ProductionBuilding>(ObjectType.Obj_Mill01);
            Click(mill, 0.1f);
            WaitFor(() => mill.CurrentHumorist != null, 6);
            // SetBroken is called directly to break the mill while the humorist works, rather than
            // waiting for a breakdown.
            mill.SetBroken();
            // The break sends the humorist away within 4 s and turns off its active icon.
            WaitFor(() => mill.CurrentHumorist == null, 4);
            Assert.False(mill.m_ActiveHumoristIcon.activeSelf);

            // Level 40 breaks its buildings until its workshop house stands.
            Game.Level(40);
            // Objects 4 and 5 are tapped, then 3, whose tap with a 10 s wait leaves a workshop
            // house standing.
            Click(ById(4), 0);
            Click(ById(5), 4);
            Click(ById(3), 10);
            Assert.NotNull(Find<House>(ObjectType.Obj_WorkshopHouse01));
            // A full minute with the workshop standing must leave every ProductionBuilding in the
            // scene unbroken.
            Game.Do("wait 60");
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ProductionBuilding>(), b => b.isBroken);
        }

        [Fact]
        public void AnIllWorkerStaysOffWorkUntilTheHealerHealsIt()
        {
            Game.Level(38);
            House house = Find<House>(ObjectType.Obj_House02);
            // Within 26 s one worker of house 02 falls ill. The healer icon shows on the object
            // and in the screen dump, and only 1 worker is free.
            WaitFor(() => house.countDiseased > 0, 26);
            Assert.True(house.m_HealerIcon.activeSelf);
            Assert.Contains("icon_healer", Game.Do("screen"));
            Assert.Equal(1, house.freeWorkersCount);
            // The last healthy worker of a kind and the healer house never fall ill.
            Game.Do("wait 30");
            // After 30 s more, still only one worker is ill, so the illness did not spread to the
            // remaining worker.
            Assert.Equal(1, house.countDiseased);
            Assert.Equal(0, Find<House>(ObjectType.Obj_HealerHouse).countDiseased);

            // The heal counter is compared by difference, so it is read before the tap.
            int heals = Player.I.HealerFullCount;
            // A tap with 0.1 s queues a heal action aimed at the house. The test then waits until
            // no action at all is in progress, so the healer's whole trip ends.
            Click(house, 0.1f);
            Assert.Contains(ActionsQueueManager.I.actionsInProgress, a => a.target == house && a.action == ActionType.Act_Obj_HealWorker);
            WaitFor(() => ActionsQueueManager.I.actionsInProgress.Count == 0, 12);
            Assert.Equal(0, house.countDiseased);
            Assert.False(house.m_HealerIcon.activeSelf);
            // Healed, the worker is free again, giving 2 free workers, with the icon off, the
            // counter up by one and one toward task 1.
            Assert.Equal(2, house.freeWorkersCount);
            Assert.Equal(heals + 1, Player.I.HealerFullCount);
            Assert.Equal(1, TaskManager.I.taskHaveAmount[1]);
        }

        [Fact]
        public void ALoneProductionBuildingBreaksAgainAfterItsRepair()
        {
            // Level 12 has one mill; breakdowns are switched on as a level's start condition does.
            Game.Level(12);
            // The flag is set after the level has loaded; 1 turns breakdowns on.
            Player.I.crashbuildEnabled = 1;
            ProductionBuilding mill = Find<ProductionBuilding>(ObjectType.Obj_Mill01);
            WaitFor(() => mill.isBroken, 26);
            // RepairBuilding is called directly, without a worker. The mill must break again
            // within 26 s, so breakdowns go on after a repair even with a single building.
            mill.RepairBuilding();
            WaitFor(() => mill.isBroken, 26);
        }

        [Fact]
        public void NoHealerIsShownOutOnceTheHealerIsBackHome()
        {
            Game.Level(38);
            House house = Find<House>(ObjectType.Obj_House02);
            WaitFor(() => house.countDiseased > 0, 26);
            // A tap with 1 s sends the healer out, shown in the screen dump as the active healer
            // icon.
            Click(house, 1);
            Assert.Contains("icon_healer_active", Game.Do("screen"));
            House healerHouse = Find<House>(ObjectType.Obj_HealerHouse);
            // Every worker of the healer house being at home marks the healer's return.
            WaitFor(() => healerHouse.workers.All(w => w.isAtHome), 20);
            // Game.Do runs "wait 1" and then "screen", and the text searched includes the dump
            // taken after that second.
            Assert.DoesNotContain("icon_healer_active", Game.Do("wait 1", "screen"));
        }
    }
}
