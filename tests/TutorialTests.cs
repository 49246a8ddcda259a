/*
 * Checks the in-level tutorials and the start dialog by loading levels, stepping game time with
 * Game.Do and reading state straight from the managers. Step reports which child of the tutorial
 * object is active, Blocked reads whether the UI is locked, and WaitFor advances time in
 * half-second slices until a condition holds. Several tests switch tutorials or dialogs off,
 * either on Player.I or through the Settings window, and check that levels then skip them or
 * reload with them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    public class TutorialTests
    {
        private static float LevelTime()
        {
            // levelTime is a private instance field of TimerPanel, so it is read by reflection;
            // the cast throws if the field is not a float.
            return (float)typeof(TimerPanel).GetField("levelTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TimerPanel.I);
        }

        /// <summary>The name of the step the tutorial shows, "" between steps, null when it has ended or is absent.</summary>
        private static string Step()
        {
            TutorialImplementation tutorial = UnityEngine.Object.FindObjectOfType<TutorialImplementation>();
            if (tutorial == null)
            {
                return null;
            }
            // activeSelf ignores the parent, so the first child switched on counts as the shown
            // step even if the tutorial object itself is inactive.
            Transform shown = tutorial.transform.Cast<Transform>().FirstOrDefault(step => step.gameObject.activeSelf);
            return shown == null ? "" : shown.name;
        }

        private static bool Blocked
        {
            get { return GameGUIManager.I.IsBlockUI; }
        }

        /// <summary>
        /// A limit of 20 seconds allows up to 40 half-second waits; the closing assert repeats the
        /// check so a timeout fails the test.
        /// </summary>
        private static void WaitFor(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += 0.5f)
            {
                Game.Do("wait 0.5");
            }
            Assert.True(done());
        }

        private static BaseObject Object(ObjectType type)
        {
            // First throws when no object of the type is present; null entries in objectsList are
            // skipped.
            return ObjectsManager.I.objectsList.First(o => o != null && o.ObjectType == type);
        }

        /// <summary>Builds on the level's building place with resources given for it.</summary>
        private static void Build()
        {
            ResourcesAmount plenty = new ResourcesAmount();
            // Twenty of each of the four resource types, indexed 0 to 3, are added before the
            // click so the building place has resources to build with.
            for (int type = 0; type < 4; type++)
            {
                plenty[type] = 20;
            }
            Player.I.AddResources(plenty);
            Object(ObjectType.Obj_BuildingPlace).uiItem.SimulateClick();
        }

        [Fact]
        public void TheDialogShowsItsLinesInTurnWithTheTimerPausedThenTheStartMessage()
        {
            // Level 14's tutorial launches with the dialog and unpauses the timer.
            Game.LoadLevel(14);
            // Before StartOk is clicked the start message is not on screen yet.
            Assert.DoesNotContain("StartMessageOk", Game.Do("wait 1", "screen"));
            string first = Game.Do("click StartOk", "wait 1", "screen");
            Assert.Contains("\"Neptune\"", first);
            Assert.Contains("\"Welcome to the sea shore, friends. Strange ferns grow here.\"", first);
            Assert.DoesNotContain("StartMessageOk", first);
            // The timer stays paused while the lines show, so two seconds of waiting must leave
            // levelTime unchanged.
            Assert.True(TimerPanel.I.PauseTimer);
            float time = LevelTime();
            string second = Game.Do("wait 2", "click DialogClickZone", "wait 1", "screen");
            Assert.Equal(time, LevelTime());
            Assert.Contains("\"Worker\"", second);
            Assert.Contains("\"Wood is what we need. A bonus will make our workers faster.\"", second);

            // Clicking past the last line closes the dialog: its click zone and skip button go,
            // the start message appears and the timer runs again.
            string start = Game.Do("click DialogClickZone", "wait 1", "screen");
            Assert.Contains("[click: StartMessageOk]", start);
            Assert.DoesNotContain("[click: DialogClickZone]", start);
            Assert.DoesNotContain("[click: DialogSkipButton]", start);
            Assert.False(TimerPanel.I.PauseTimer);
        }

        [Fact]
        public void TheDialogEnabledAgainAfterItsCloseShowsItsLinesAgain()
        {
            Game.Level(14);
            // Disabling and re-enabling the dialog object and calling Launch again must restart it
            // from its first line.
            DialogImplementation01 dialog = UnityEngine.Object.FindObjectOfType<DialogImplementation01>();
            dialog.gameObject.SetActive(false);
            dialog.gameObject.SetActive(true);
            dialog.Launch();
            Assert.Contains("\"Welcome to the sea shore, friends. Strange ferns grow here.\"", Game.Do("wait 1", "screen"));
            Assert.Contains("\"Wood is what we need. A bonus will make our workers faster.\"", Game.Do("click DialogClickZone", "wait 1", "screen"));
            Assert.Contains("[click: StartMessageOk]", Game.Do("click DialogClickZone", "wait 1", "screen"));
        }

        [Fact]
        public void TheMarketTutorialBlocksTheMapUntilItsButtonThenEndsWhenTheTradeIsDone()
        {
            Game.Level(10);
            Assert.Equal("HallStep", Step());
            Assert.True(Blocked);
            // The hall step blocks the UI, so clicking the hall itself is refused; only the
            // tutorial's own button goes on.
            Assert.Contains("(Hall(Clone) takes no click now)", Game.Do("click Hall(Clone)"));
            Assert.Contains("\"This is the market: it trades wood for crystals.", Game.Do("screen"));

            // The tutorial button hides the step (Step gives "" between steps), lifts the block
            // and opens the hall's trade panel.
            Game.Do("click TutorialHallButton", "wait 0.5");
            Assert.Equal("", Step());
            Assert.False(Blocked);
            Assert.True(((Hall)Object(ObjectType.Obj_Hall)).tradePanel.activeSelf);

            // The wood objects are copied with ToList first, so the loop does not enumerate
            // objectsList itself while game time passes between clicks.
            foreach (BaseObject resource in ObjectsManager.I.objectsList.Where(o => o != null && o.ObjectType == ObjectType.Res_Wood).ToList())
            {
                resource.uiItem.SimulateClick();
                Game.Do("wait 0.1");
            }
            // At least three wood must arrive before the hall is clicked to trade; the finished
            // trade brings TradeDoneStep, which blocks again.
            WaitFor(() => Player.I.ResourcesHave.wood >= 3, 20);
            Object(ObjectType.Obj_Hall).uiItem.SimulateClick();
            WaitFor(() => Step() == "TradeDoneStep", 20);
            Assert.True(Blocked);

            // After OK the tutorial object is gone (Step gives null), the block lifts and the
            // traded gem arrives; the pause button answering without refusal shows clicks pass
            // again.
            Game.Do("click TutorialOkButton", "wait 0.5");
            Assert.Null(Step());
            Assert.False(Blocked);
            WaitFor(() => Player.I.ResourcesHave.gem == 1, 5);
            Assert.DoesNotContain("takes no click", Game.Do("click PauseButton"));
        }

        [Fact]
        public void TheGremlinTutorialPointsAtTheFirstGremlinAndEndsWhenAGremlinIsGone()
        {
            Game.Level(12);
            Assert.Equal("", Step());
            Assert.False(Blocked);

            // Level 12 starts with no step shown and the UI free; the gremlin step only appears
            // after some game time.
            WaitFor(() => Step() == "GremlinStep", 20);
            Gremlin gremlin = UnityEngine.Object.FindObjectOfType<Gremlin>();
            // The gremlin's Arrow child being active in the hierarchy shows the step points at it.
            Assert.True(gremlin.transform.Find("Arrow").gameObject.activeInHierarchy);
            Assert.True(Blocked);

            // Clicking the tip goes straight to the done step; its OK hides the steps, and the
            // tutorial ends, with Step giving null, once a gremlin is gone.
            Game.Do("click TutorialTip", "wait 0.2");
            Assert.Equal("GremlinDoneStep", Step());
            Game.Do("click TutorialOkButton", "wait 0.2");
            Assert.Equal("", Step());
            Assert.False(Blocked);

            WaitFor(() => Step() == null, 30);
            Assert.False(Blocked);
        }

        [Theory]
        [InlineData(14, "BoostWork", BoostsManager.BoostType.WorkSpeed)]
        [InlineData(19, "BoostFreeze", BoostsManager.BoostType.FreezeTime)]
        [InlineData(22, "BoostFreeze", BoostsManager.BoostType.FreezeTime)]
        public void ABoostTutorialShowsOnceWhenItsBoostIsReadyAndStaysClosedAfterOk(int level, string button, BoostsManager.BoostType type)
        {
            // Each row gives a level, the boost's button name and its type; the boost step waits
            // until that boost is ready, for up to 130 seconds.
            Game.Level(level);
            Assert.Equal("", Step());
            WaitFor(() => Step() == "BoostStep", 130);
            Assert.True(BoostsManager.I.boosts[type].isReadyToUse);
            Assert.True(Blocked);
            Assert.Contains("(" + button + " takes no click now)", Game.Do("click " + button));

            Game.Do("click TutorialOkButton", "wait 1");
            Assert.Equal("", Step());
            Assert.False(Blocked);

            // After OK the boost can be used, and its step must not come back once the boost is
            // working.
            Game.Do("click " + button, "wait 1");
            Assert.True(BoostsManager.I.boosts[type].isWorking);
            Assert.Equal("", Step());
            Assert.False(Blocked);
        }

        [Fact]
        public void TheRepairTutorialStepsOnAtTheMillAndAtTheFirstBreak()
        {
            Game.Level(26);
            // On level 26 Step1 shows without blocking the UI, and its OK hides it.
            Assert.Equal("Step1", Step());
            Assert.False(Blocked);
            Assert.Contains("\"Build the mill on the building place:", Game.Do("screen"));
            Game.Do("click TutorialOk1");
            Assert.Equal("", Step());

            // Building the mill brings Step2; after its OK, the mill's first breakdown brings
            // Step3 within 60 seconds.
            Build();
            WaitFor(() => Step() == "Step2", 30);
            ProductionBuilding mill = (ProductionBuilding)Object(ObjectType.Obj_Mill01);
            Game.Do("click TutorialOk2");
            WaitFor(() => Step() == "Step3", 60);
            Assert.True(mill.isBroken);

            Game.Do("click TutorialOk3");
            Assert.Equal("", Step());
            // Clicking the broken mill sends a repair that must clear isBroken within 30 seconds.
            mill.uiItem.SimulateClick();
            WaitFor(() => !mill.isBroken, 30);
        }

        [Fact]
        public void TheHealerTutorialStepsOnAtTheFirstIllnessAndTheHumoristHouse()
        {
            Game.Level(38);
            Assert.Equal("Step1", Step());
            Game.Do("click TutorialOk1");
            Assert.Equal("", Step());

            WaitFor(() => Step() == "Step2", 40);
            // Step2 waits for the first illness, seen as firstdiseased on DiseaseUnitManager;
            // building then brings Step3 once a humorist house exists.
            Assert.True(UnityEngine.Object.FindObjectOfType<DiseaseUnitManager>().firstdiseased);
            Game.Do("click TutorialOk2");
            Build();
            WaitFor(() => Step() == "Step3", 30);
            Assert.Contains(ObjectsManager.I.objectsList, o => o != null && o.ObjectType == ObjectType.Obj_HumoristHouse01);
            Game.Do("click TutorialOk3");
            Assert.Equal("", Step());
            Assert.False(Blocked);
        }

        [Fact]
        public void WithTutorialsOffNoneAppearsAndTurningThemOnReloadsTheLevelWithIt()
        {
            Game.Level(10);
            Assert.Equal("HallStep", Step());
            // Switching tutorials off on the player removes the running tutorial at once: Step
            // gives null and the block lifts.
            Player.I.TutorialEnabled = false;
            Assert.Null(Step());
            Assert.False(Blocked);

            // A reload with tutorials off leaves TutorialsManager without children and the hall
            // clickable.
            EngineHost.LoadScene("Game_temp");
            Game.Do("wait 1", "click StartOk", "wait 1", "click DialogSkipButton", "wait 1", "click StartMessageOk", "wait 1");
            Assert.Equal(0, TutorialsManager.I.transform.childCount);
            Assert.False(Blocked);
            Assert.DoesNotContain("takes no click", Game.Do("click Hall(Clone)"));

            // Switching them on again reloads the level, so its start dialog is passed with
            // StartOk before the hall step shows.
            Player.I.TutorialEnabled = true;
            Game.Do("wait 1", "click StartOk", "wait 1");
            Assert.Equal("HallStep", Step());
        }

        /// <summary>A new profile made in the menu, one Settings toggle clicked and OK, then a new run on it.</summary>
        private static void SwitchOffInSettingsAndRestart(string toggle)
        {
            // The second start reads back the saved profile, so the toggle must show unchecked, as
            // "[ ]" before it in the screen text.
            Game.Start();
            Game.Do("wait 1", "set NameInput Tess", "click NewPlayerOk", "wait 0.5", "click SettingsButton", "wait 1", "click " + toggle, "click SettingsOk", "wait 1");
            Game.Start(newProfile: false);
            Assert.Contains("[ ]  [click: " + toggle + "]", Game.Do("wait 1", "click SettingsButton", "wait 1", "screen"));
        }

        [Fact]
        public void WithDialogsOffInSettingsALevelStartsWithTheStartMessageAndItsMillBreaks()
        {
            SwitchOffInSettingsAndRestart("DialogsToggle");
            // Console.Error is redirected during the level run so any "[exception]" line written
            // there can be checked afterwards; finally restores it even when an assert fails.
            System.IO.TextWriter stderr = Console.Error;
            System.IO.StringWriter errors = new System.IO.StringWriter();
            Console.SetError(errors);
            try
            {
                Player.I.CurrentLevel = 26;
                EngineHost.LoadScene("Game_temp");
                string start = Game.Do("wait 1", "click StartOk", "wait 1", "screen");
                Assert.Contains("[click: StartMessageOk]", start);
                Assert.DoesNotContain("DialogClickZone", start);

                // The start message, the first tutorial step and the level guide are all closed
                // before building.
                Game.Do("click StartMessageOk", "click TutorialOk1", "click GuideButton", "wait 1", "click LevelGuideClose", "wait 1");
                Build();
                WaitFor(() => ObjectsManager.I.objectsList.Any(o => o != null && o.ObjectType == ObjectType.Obj_Mill01), 30);
                ProductionBuilding mill = (ProductionBuilding)Object(ObjectType.Obj_Mill01);
                // With dialogs off the mill must still break, within 90 seconds of being built.
                WaitFor(() => mill.isBroken, 90);
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.DoesNotContain("[exception]", errors.ToString());
        }

        [Fact]
        public void DialogsSwitchedOffWhileTheDialogRunsOpenTheStartMessageWhoseOkStartsBreakdowns()
        {
            Game.LoadLevel(26);
            Assert.Contains("[click: DialogClickZone]", Game.Do("wait 1", "click StartOk", "wait 1", "screen"));
            // Dialogs are switched off from the pause menu while the dialog runs; OK on the start
            // message must then start breakdowns, read as gamestart on BreakingBuildManager.
            Game.Do("click PauseButton", "wait 1", "click PauseSettings", "wait 1", "click DialogsToggle", "click SettingsOk", "wait 1", "click PauseContinue", "wait 1");
            Assert.DoesNotContain("DialogClickZone", Game.Do("click StartMessageOk", "wait 1", "screen"));
            Assert.True(UnityEngine.Object.FindObjectOfType<BreakingBuildManager>().gamestart);
        }

        [Fact]
        public void WithTutorialsOffInSettingsALevelStartsWithoutItsTutorialAndSwitchingThemOnThereReloadsIt()
        {
            SwitchOffInSettingsAndRestart("TutorialsToggle");
            Player.I.CurrentLevel = 10;
            EngineHost.LoadScene("Game_temp");
            Game.Do("wait 1", "click StartOk", "wait 1", "click DialogSkipButton", "wait 1", "click StartMessageOk", "wait 1");
            Assert.Null(Step());
            Assert.False(Blocked);

            // Switching tutorials on from the pause settings reloads the level, whose StartOk is
            // clicked again before the hall step shows.
            Game.Do("click PauseButton", "wait 1", "click PauseSettings", "wait 1", "click TutorialsToggle", "wait 1", "click StartOk", "wait 1");
            Assert.Equal("HallStep", Step());
        }
    }
}
