/*
 * Drives whole levels through the engine host to check how a level ends: goals and stars, the
 * finish panel and where it leads, boosts, the pause menu, trophies, music and the level guide.
 * Each test starts a game or a level through Game and feeds it scripted steps with Game.Do:
 * clicks, waits, text input and screen captures. It then asserts on the captured screen text and
 * on singletons such as Player.I, TimerPanel.I and AudioManager.I. The helpers reach the same
 * objects a player would, or set private fields by reflection. The waits are long enough for jobs
 * and panel animations to finish before each assertion.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using TimeManagerEngine.Host;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    /// <summary>Goals, stars and the end of a level; boosts, pause, trophies and music in a level.</summary>
    public class LevelEndTests
    {
        /// <summary>Clicks the map object of that id, as a pointer does, and waits.</summary>
        private static void Click(int id, float wait = 0.1f)
        {
            // Takes the first non-null object whose ObjectID matches. First throws when no object
            // has that id, so a wrong id fails the test at once rather than clicking nothing.
            ObjectsManager.I.objectsList.First(o => o != null && o.ObjectID == id).uiItem.SimulateClick();
            // The default 0.1 s only lets the click register. Callers pass a longer wait, as in
            // Click(3, 8), when the job the click starts must be done before the next step.
            EngineHost.Run(wait);
        }

        /// <summary>
        /// Flags for private instance fields, used below to reach TimerPanel's levelTime and
        /// AudioManager's musicSource.
        /// </summary>
        private static readonly BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static void SetLevelTime(float value)
        {
            // Writes the private star-clock value directly, so a test can jump to just under a
            // limit instead of waiting minutes of game time. The timer then crosses the limit on
            // its own within the next short wait.
            typeof(TimerPanel).GetField("levelTime", Private).SetValue(TimerPanel.I, value);
        }

        private static AudioSource Music()
        {
            // The source whose clip, isPlaying and volume the music test checks.
            return (AudioSource)typeof(AudioManager).GetField("musicSource", Private).GetValue(AudioManager.I);
        }

        /// <summary>The level again for the same profile at that difficulty, started as a player does.</summary>
        private static void Replay(int level, int complexity)
        {
            // The difficulty goes into the selected profile's data before the scene loads, so the
            // level starts with it. The tests use 2 for hard and 0 for easy.
            PlayerProfile.I.data.ids[Player.I.SelectedId].complexity = complexity;
            Player.I.CurrentLevel = level;
            EngineHost.LoadScene("Game_temp");
            // Clears the start panel, the dialog and the start message in the order a player meets
            // them. Only after the last one does game time run.
            Game.Do("wait 1", "click StartOk", "wait 1", "click DialogSkipButton", "wait 1", "click StartMessageOk", "wait 1");
        }

        private static int Count(string screen, string text)
        {
            // Splitting on the text gives one more piece than there are matches. For example, "a x
            // b x" split on "x" gives 3 pieces, so the count is 2.
            return screen.Split(text).Length - 1;
        }

        [Fact]
        public void LevelOnePlayedToItsEndShowsItsStarsAndTheMapOffersLevelTwoAlsoInASecondRun()
        {
            Game.Start();
            // The full new-profile path: create a profile, press Play, page through the three
            // comic pages, open level 1 on the map, then clear its start panels.
            Game.Do("wait 1", "set NameInput Alice", "click NewPlayerOk", "wait 0.5", "click PlayButton", "wait 2",
                "click NextButton", "wait 1.2", "click NextButton", "wait 1.2", "click NextButton", "wait 2",
                "click Level1", "wait 1.5", "click StartOk", "wait 1", "click DialogSkipButton", "wait 1", "click StartMessageOk", "wait 1");
            // The goal lines show what is still needed, here 5 food and 1 stone.
            string goals = Game.Do("screen");
            Assert.Contains("Gather food^c00DF (5)", goals);
            Assert.Contains("Clear the stones^c00DF (1)", goals);

            // Each click waits long enough for the job it starts to finish before the next object
            // is clicked.
            Click(3, 8);
            Click(4, 8);
            Click(5);
            string stoneCleared = Game.Do("wait 10", "screen");
            // A finished goal's line leaves the panel, food still needed drops to 4, and the
            // second task icon turns to its solved sprite.
            Assert.DoesNotContain("Clear the stones", stoneCleared);
            Assert.Contains("Gather food^c00DF (4)", stoneCleared);
            Assert.Equal("task_solved", Object.FindObjectOfType<TasksPanel>().tasksIcons[1].CurrentSprite.name);
            Click(7);
            Click(9, 20);
            Click(6, 15);
            // Finished before the first time limit, so all 3 stars are kept for level 1 (index 0).
            // The win opens level 2 and stops game time while the finish panel comes in.
            Assert.Equal(3, Player.I.levelStars[0]);
            Assert.Equal(2, Player.I.MaxAvailableLevel);
            Assert.Equal(0f, AppTimer.I.gameTimeScale);

            // The finish panel needs a few seconds of animation before its title and stars are on
            // screen; the HUD's pause button is gone by then.
            string finish = Game.Do("wait 5", "screen");
            Assert.Contains("\"Level 1 complete!\"", finish);
            Assert.Equal(3, Count(finish, "sprite finish_star"));
            Assert.DoesNotContain("[click: PauseButton]", finish);

            // The map then offers level 2 but not level 3, and shows three stars on level 1.
            string map = Game.Do("click FinishMap", "wait 2", "screen");
            Assert.Equal("MetaMap", Game.Scene);
            Assert.Contains("[click: Level2]", map);
            Assert.DoesNotContain("[click: Level3]", map);
            Assert.Contains("sprite stars_3", map);

            // A second run from the saved data keeps the stars of level 1, and Play goes straight
            // to the map, not back to the comic.
            Game.Start(false);
            Assert.Equal(3, Player.I.levelStars[0]);
            Game.Do("click PlayButton", "wait 2");
            Assert.Equal("MetaMap", Game.Scene);
            Assert.Contains("[click: Level2]", Game.Do("screen"));
        }

        [Fact]
        public void TheTimerTakesAStarAtEachLimitEarlierOnHardNeverOnEasyAndALaterFinishKeepsTheBestResult()
        {
            // At the default difficulty the clock takes a star at 120 and again at 180 units of
            // level time. Setting 119.5 and waiting 1.2 s lets it cross 120, taking 3 stars down
            // to 2.
            Game.Level(1);
            SetLevelTime(119.5f);
            Game.Do("wait 1.2");
            Assert.Equal(2, Player.I.currStarsAmount);
            SetLevelTime(179.5f);
            string oneStar = Game.Do("wait 1.2", "screen");
            Assert.Equal(1, Player.I.currStarsAmount);
            Assert.Equal(1, Count(oneStar, "sprite timer_star"));
            // A forced win at 1 star shows one star on the finish panel and saves 1 for the level.
            TaskManager.I.Edt_ForceWin();
            Assert.Equal(1, Count(Game.Do("wait 6", "screen"), "sprite finish_star"));
            Assert.Equal(1, Player.I.levelStars[0]);

            // Hard: each limit comes complexityHardDelta (10) earlier, at 110 instead of 120.
            Replay(1, 2);
            // 109.5 plus the wait passes 110, so on hard the first star is already lost where the
            // default difficulty would still keep it.
            SetLevelTime(109.5f);
            Game.Do("wait 1.2");
            Assert.Equal(2, Player.I.currStarsAmount);
            TaskManager.I.Edt_ForceWin();
            Game.Do("wait 1");
            Assert.Equal(2, Player.I.levelStars[0]);

            // Easy: the clock never runs.
            Replay(1, 0);
            // 500 is past every limit, yet all 3 stars stay, and the HUD still shows three timer
            // stars.
            SetLevelTime(500f);
            Game.Do("wait 2");
            Assert.Equal(3, Player.I.currStarsAmount);
            Assert.Equal(3, Count(Game.Do("screen"), "sprite timer_star"));

            // A worse replay leaves the saved result.
            Replay(1, 1);
            // 239.5 crosses the last limit at 240 during the wait, leaving 0 stars. After the win,
            // the 2 saved by the hard run are still there.
            SetLevelTime(239.5f);
            Game.Do("wait 3");
            Assert.Equal(0, Player.I.currStarsAmount);
            TaskManager.I.Edt_ForceWin();
            Game.Do("wait 1");
            Assert.Equal(2, Player.I.levelStars[0]);
        }

        [Fact]
        public void TheFinishGoesOnToTheNextLevelOrTheMapThroughTheComicDueForTheOpenedLevel()
        {
            // After two forced wins, FinishNext loads level 3 in the same game scene and opens on
            // its start panel.
            Game.Level(2);
            TaskManager.I.Edt_ForceWin();
            TaskManager.I.Edt_ForceWin();
            Game.Do("wait 6", "click FinishNext", "wait 2");
            Assert.Equal("Game_temp", Game.Scene);
            Assert.Equal(3, Player.I.CurrentLevel);
            Assert.Contains("\"Goals of level 3\"", Game.Do("screen"));

            // Finishing level 13 opens level 14. FinishNext then plays the comic due for it
            // (Comics02), marks it shown at index 1, and its last page leads to the map rather
            // than into the level.
            Game.Level(13);
            TaskManager.I.Edt_ForceWin();
            Game.Do("wait 6", "click FinishNext", "wait 1.5");
            Assert.Equal("Comics02", Game.Scene);
            Assert.Equal(1, Player.I.comicsShowed[1]);
            Assert.Equal(14, Player.I.CurrentLevel);
            Game.Do("click NextButton", "click NextButton", "click NextButton", "wait 2");
            Assert.Equal("MetaMap", Game.Scene);
            Assert.Contains("[click: Level14]", Game.Do("screen"));

            // The comic plays once: the same level finished again goes straight on.
            Replay(13, 1);
            TaskManager.I.Edt_ForceWin();
            Game.Do("wait 6", "click FinishNext", "wait 2");
            Assert.Equal("Game_temp", Game.Scene);

            // The last level's finish has no next button. Leaving for the map plays Comics07, and
            // MaxAvailableLevel stays at 59.
            Game.Level(59);
            TaskManager.I.Edt_ForceWin();
            string last = Game.Do("wait 6", "screen");
            Assert.DoesNotContain("[click: FinishNext]", last);
            Game.Do("click FinishMap", "wait 1.5");
            Assert.Equal("Comics07", Game.Scene);
            Assert.Equal(59, Player.I.MaxAvailableLevel);
        }

        [Fact]
        public void ABoostIsUsedWhenReadyWorksForItsTimeThenCoolsDown()
        {
            Game.Level(46);
            // The speed boost starts on cooldown, so this first click neither starts it nor makes
            // it work.
            BoostsManager.Boost speed = BoostsManager.I.boosts[BoostsManager.BoostType.MovementSpeed];
            Game.Do("click BoostSpeed");
            Assert.False(speed.isWorking);

            Game.Do("wait 24");
            // After the first 24 s, the loop polls in 0.1 s steps until the cooldown is over. One
            // more step lets the ready effect spawn.
            while (!speed.isReadyToUse)
            {
                Game.Do("wait 0.1");
            }
            Game.Do("wait 0.1");
            Assert.NotNull(GameObject.Find("EffectBoostAvailable(Clone)"));
            // Using the boost shows its active sprite, doubles movement speed, and switches on the
            // speed effect of every worker of every house.
            string working = Game.Do("click BoostSpeed", "wait 1", "screen");
            Assert.Contains("sprite boostspeed_active", working);
            Assert.Equal(2f, BoostsManager.I.MovementSpeedCoeff);
            Assert.True(ObjectsManager.I.housesList.SelectMany(h => h.workers).All(u => u.effect_speedBoost.activeSelf));
            // About 30.5 s after use, the boost has stopped: the coefficient is back to 1, a new
            // cooldown has begun, and the active sprite is gone.
            Game.Do("wait 29.5");
            Assert.False(speed.isWorking);
            Assert.Equal(1f, BoostsManager.I.MovementSpeedCoeff);
            Assert.False(speed.isReadyToUse);
            Assert.DoesNotContain("sprite boostspeed_active", Game.Do("screen"));

            // After 10 more seconds the work boost can be used, and it doubles work speed.
            Game.Do("wait 10", "click BoostWork");
            Assert.Equal(2f, BoostsManager.I.WorkSpeedCoeff);

            // Freeze stops the star clock on this level (above 18).
            BoostsManager.I.boosts[BoostsManager.BoostType.FreezeTime].RemainingCooldownTime = 0;
            Game.Do("click BoostFreeze", "wait 0.5");
            // The clock is set after the freeze has begun. Ten seconds later it still reads
            // exactly 50.
            SetLevelTime(50f);
            Game.Do("wait 10");
            Assert.Equal(50f, (float)typeof(TimerPanel).GetField("levelTime", Private).GetValue(TimerPanel.I));
        }

        [Fact]
        public void PauseContinuesRestartsTheLevelAfterAConfirmAndLeavesForTheMapOrTheMenu()
        {
            Game.Level(1);
            // Clicking object 3 for 8 s puts 3 food in stock, which a restart must take away.
            Click(3, 8);
            Assert.Equal(3, Player.I.ResourcesHave.food);

            // The pause panel stops game time, and Continue gives back scale 1 and closes the
            // panel.
            Game.Do("click PauseButton", "wait 1");
            Assert.Equal(0f, AppTimer.I.gameTimeScale);
            string resumed = Game.Do("click PauseContinue", "wait 1", "screen");
            Assert.Equal(1f, AppTimer.I.gameTimeScale);
            Assert.DoesNotContain("[click: PauseContinue]", resumed);

            // Restart asks first. No returns to the pause panel, whose restart button is shown
            // again.
            Assert.Contains("Restart the level?", Game.Do("click PauseButton", "wait 1", "click PauseRestart", "wait 1", "screen"));
            Assert.Contains("[click: PauseRestart]", Game.Do("click ConfirmNo", "wait 1", "screen"));
            // The confirm closes on Yes (Panels.cs hid the pause panel that it had replaced), here
            // and on the way to the map and the menu.
            Assert.DoesNotContain("[click: ConfirmYes]", Game.Do("click PauseRestart", "wait 1", "click ConfirmYes", "wait 0.1", "screen"));
            // After the reload the level starts fresh: food is back to 0, object 3 is on the map
            // again, and the start panel is up.
            Game.Do("wait 2");
            Assert.Equal("Game_temp", Game.Scene);
            Assert.Equal(0, Player.I.ResourcesHave.food);
            Assert.Contains(ObjectsManager.I.objectsList, o => o.ObjectID == 3);
            Assert.Contains("\"Goals of level 1\"", Game.Do("screen"));

            // The start panels must be cleared before the pause button can be used again.
            Game.Do("click StartOk", "wait 1", "click DialogSkipButton", "wait 1", "click StartMessageOk", "wait 1");
            Assert.DoesNotContain("[click: ConfirmYes]", Game.Do("click PauseButton", "wait 1", "click PauseMap", "wait 1", "click ConfirmYes", "wait 0.1", "screen"));
            Game.Do("wait 2");
            Assert.Equal("MetaMap", Game.Scene);

            // Leaving for the map unloaded the level, so it is loaded again to try the exit to the
            // menu.
            Game.Level(1);
            Assert.DoesNotContain("[click: ConfirmYes]", Game.Do("click PauseButton", "wait 1", "click PauseMenu", "wait 1", "click ConfirmYes", "wait 0.1", "screen"));
            Game.Do("wait 2");
            Assert.Equal("MainMenu", Game.Scene);
        }

        [Fact]
        public void ATrophyIsEarnedOnceSavedShownAndListedOnTheFinishPanel()
        {
            // On level 5 the two clicks build a mill, which earns the Miller trophy and shows its
            // popup. Load reads the value back from the saved profile, so the trophy was written
            // at once.
            Game.Level(5);
            Click(3, 8);
            Click(2);
            string popup = Game.Do("wait 8", "screen");
            Assert.Equal(1, Player.I.achievements[(int)AchievementType.Miller]);
            Assert.Contains("\"Miller\"", popup);
            Player.I.Load();
            Assert.Equal(1, Player.I.achievements[(int)AchievementType.Miller]);

            // The trophy earned in the level is listed on its finish panel.
            TaskManager.I.Edt_ForceWin();
            Assert.Contains("sprite miller", Game.Do("wait 6", "screen"));

            // Earned already: the mill built again in a replay shows no popup.
            Replay(5, 1);
            Click(3, 8);
            Click(2, 8);
            // Nothing is queued as earned and the trophy panel does not animate, so no popup
            // appears.
            Assert.Empty(AchievementManager.I.earnedList);
            Assert.False(AchievementManager.I.panel.IsAnimate);

            // The stars of a finish count for the pack trophies checked at the same finish.
            Replay(13, 1);
            // Indices 0 to 11 are levels 1 to 12. Level 13 gets its stars only from this finish,
            // so the expert01 sprite shows they were counted before the trophies were checked.
            for (int i = 0; i < 12; i++)
            {
                Player.I.levelStars[i] = 3;
            }
            TaskManager.I.Edt_ForceWin();
            Assert.Contains("sprite expert01", Game.Do("wait 6", "screen"));
        }

        [Fact]
        public void AConditionThatHoldsSavesTheProfileOnlyWhenTheTrophyIsEarned()
        {
            Game.Level(1);
            // Ten full heals meet the Healer condition, and the trophy is earned on the next
            // update.
            Player.I.HealerFullCount = 10;
            Game.Do("wait 0.1");
            Assert.Equal(1, Player.I.achievements[(int)AchievementType.Healer]);
            string profile = Path.Combine(Application.persistentDataPath, "player.dat");
            // The condition stays true after the profile file is deleted. The file not coming back
            // within a second shows that a held condition does not save again.
            File.Delete(profile);
            Game.Do("wait 1");
            Assert.False(File.Exists(profile));
        }

        [Fact]
        public void MusicFollowsTheSceneAndTheLevelsPackAtTheProfilesVolumes()
        {
            Game.Start();
            Game.Do("wait 1", "set NameInput Alice", "click NewPlayerOk", "wait 0.5");
            // After the profile is created, the menu plays its own track; the comic that Play
            // opens switches to the comic music.
            Assert.Equal("music_main_menu", Music().clip.name);
            Game.Do("click PlayButton", "wait 3");
            Assert.Equal("Comics01", Game.Scene);
            Assert.Equal("music_comics", Music().clip.name);
            Assert.True(Music().isPlaying);
            Game.Do("click NextButton", "wait 1.2", "click NextButton", "wait 1.2", "click NextButton", "wait 3");
            Assert.Equal("music_main_menu", Music().clip.name);
            // The map and the menu after each other keep the track going past its end.
            Game.Do("click MenuButton", "wait 3", "click PlayButton", "wait 60");
            Assert.Equal("MetaMap", Game.Scene);
            Assert.True(Music().isPlaying);
            Game.Do("click Level1", "wait 3");
            // Level 1 uses music_01 and level 14 uses music_02: the track follows the level's
            // pack.
            Assert.Equal("music_01", Music().clip.name);

            Game.Level(14);
            Assert.Equal("music_02", Music().clip.name);
            // Music volume 40 on the profile gives a source volume of 0.4.
            Player.I.MusicVolume = 40;
            Assert.Equal(0.4f, Music().volume, 3);
            Game.Do("click PauseButton");
            // The button-click sound is found among AudioManager's sources by its clip name. Its
            // volume is the profile's sound volume over 100.
            AudioSource click = AudioManager.I.GetComponents<AudioSource>().First(a => a.clip != null && a.clip.name == "sound_btn_click");
            Assert.Equal(Player.I.SoundVolume / 100f, click.volume, 3);
        }

        [Fact]
        public void TheLevelsGuideOpensFromTheHudWithItsScreenshotAndReturnsToTheGame()
        {
            Game.Level(3);
            // The guide shows the level's screenshot, hides the HUD and stops game time. Its close
            // button gives all three back and unblocks the UI.
            string guide = Game.Do("click GuideButton", "wait 1", "screen");
            Assert.Contains("image level_3", guide);
            Assert.DoesNotContain("[click: PauseButton]", guide);
            Assert.Equal(0f, AppTimer.I.gameTimeScale);
            string back = Game.Do("click LevelGuideClose", "wait 1", "screen");
            Assert.Contains("[click: PauseButton]", back);
            Assert.DoesNotContain("image level_3", back);
            Assert.Equal(1f, AppTimer.I.gameTimeScale);
            Assert.False(GameGUIManager.I.IsBlockUI);

            // The guide's other close gives back the same.
            Game.Do("click GuideButton", "wait 1");
            // The guide's full-size close is called directly, since it is the other way out of the
            // guide.
            Object.FindObjectOfType<LevelCollectorsGuidePanel>().CloseFullSizePanel();
            Assert.Contains("[click: PauseButton]", Game.Do("wait 1", "screen"));
            Assert.False(GameGUIManager.I.IsBlockUI);
        }

        [Fact]
        public void TheStarClockRunsOnAfterTheGuideHidItsPanel()
        {
            Game.Level(3);
            Game.Do("click GuideButton", "wait 1", "click LevelGuideClose", "wait 1");
            // timeProgress falls as level time grows, so a lower value 10 s after closing shows
            // that the clock runs again.
            float closed = TimerPanel.I.timeProgress.Value;
            Game.Do("wait 10");
            Assert.True(TimerPanel.I.timeProgress.Value < closed);
        }
    }
}
