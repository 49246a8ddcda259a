/*
 * Exercises the main menu and the screens reached from it: profiles, settings and difficulty,
 * trophies, the bonus music player, sketches and guide, the collection, comics, quitting, and the
 * window manager's shaded backdrop. Each test begins a fresh run with one profile through
 * NewProfile, drives the UI with scripted steps and checks the captured screen text and the
 * profile objects. Player.I.Load is often called to show a value reached the saved profile rather
 * than memory only. Tests that change process state, such as environment variables, the error
 * writer or audio files, put it back in finally blocks.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    /// <summary>The main menu and its extras, the map's settings, the collection scene and the comics.</summary>
    public class MenuTests
    {
        /// <summary>A new run on the menu with one new profile.</summary>
        private static void NewProfile(string name)
        {
            Game.Start();
            // The name is typed into the input and confirmed; the wait lets the menu open for the
            // new profile.
            Game.Do("wait 1", "set NameInput " + name, "click NewPlayerOk", "wait 1");
        }

        [Fact]
        public void ProfilesAreListedSelectedAndDeletedAfterAConfirmButNeverTheLast()
        {
            NewProfile("Ann");
            // A profile created from the list becomes the selected one, and the menu greets it.
            Game.Do("click ProfilesButton", "wait 1", "click CreatePlayer", "wait 1", "set NameInput Ben", "click NewPlayerOk", "wait 1");
            Assert.Equal("Ben", Player.I.SelectedId);

            Assert.Contains("\"Welcome, Ben!\"", Game.Do("screen"));
            // Player1 is the list's first entry, the profile made first.
            Game.Do("click ProfilesButton", "wait 1", "click Player1");
            Assert.Equal("Ann", Player.I.SelectedId);
            Assert.Contains("\"Welcome, Ann!\"", Game.Do("screen"));
            // Deletion asks first. After Yes only the other profile remains and moves up to the
            // Player1 slot.
            Assert.Contains("Delete the profile \"Ann\"?", Game.Do("click DeletePlayer", "wait 1", "screen"));
            string screen = Game.Do("click ConfirmYes", "wait 1", "screen");
            Assert.Equal(new[] { "Ben" }, Player.I.Ids);
            Assert.Contains("\"Ben\"  [click: Player1]", screen);

            // With one profile left, DeletePlayer opens no confirm and the list stays as it was.
            Assert.DoesNotContain("[click: ConfirmYes]", Game.Do("click DeletePlayer", "wait 1", "screen"));
            Assert.Equal(new[] { "Ben" }, Player.I.Ids);
        }

        [Fact]
        public void SettingsApplyAtOnceDeclineRestoresOkSavesCreditsOpenAndTheMapHasThem()
        {
            NewProfile("Ann");
            // Changes apply while the window is open: slider 0.3 gives sound 30, and the
            // fullscreen toggle makes the window 1024 wide. Cancel brings back 50 and 1920, the
            // values from before the window opened.
            Game.Do("click SettingsButton", "wait 1", "set SoundSlider 0.3", "click FullscreenToggle");
            Assert.Equal(30, Player.I.SoundVolume);
            Assert.Equal(1024, Screen.width);
            Game.Do("click SettingsCancel", "wait 1");
            Assert.Equal(50, Player.I.SoundVolume);
            Assert.Equal(1920, Screen.width);

            // The sound button takes sound to 0 and slider 0.4 gives music 40. After Ok, Load
            // reads both values and the cursor choice back from the saved profile.
            Game.Do("click SettingsButton", "wait 1", "click SoundButton", "set MusicSlider 0.4", "click CursorToggle", "click SettingsOk", "wait 1");
            Player.I.Load();
            Assert.Equal(0, Player.I.SoundVolume);
            Assert.Equal(40, Player.I.MusicVolume);
            Assert.True(Player.I.SystemCursor);
            Assert.Contains("[click: CreditsOk]", Game.Do("click SettingsButton", "wait 1", "click CreditsButton", "wait 1", "screen"));

            // With the first comic marked shown, Play goes to the map, whose settings window also
            // saves on Ok.
            Player.I.comicsShowed[0] = 1;
            Game.Do("click CreditsOk", "wait 1", "click SettingsOk", "wait 1", "click PlayButton", "wait 2", "click SettingsButton", "wait 1");
            Assert.Contains("[click: SettingsOk]", Game.Do("set MusicSlider 0.6", "screen"));
            Assert.DoesNotContain("[click: SettingsOk]", Game.Do("click SettingsOk", "wait 1", "screen"));
            Player.I.Load();
            Assert.Equal(60, Player.I.MusicVolume);
        }

        [Fact]
        public void TheDifficultyIsSavedInTheProfileOnOkOnly()
        {
            NewProfile("Ann");
            // The choice reaches the saved profile once ComplexityOk is pressed; 2 is hard.
            Game.Do("click SettingsButton", "wait 1", "click ComplexityButton", "wait 1", "click HardButton", "click ComplexityOk", "wait 1");
            Player.I.Load();
            Assert.Equal(2, PlayerProfile.I.data.ids["Ann"].complexity);

            // Reopened, the current difficulty shows disabled. Picking easy and then cancelling
            // leaves 2.
            Assert.Contains("\"Hard\"  (kDisabled)", Game.Do("click ComplexityButton", "wait 1", "screen"));
            Game.Do("click EasyButton", "click ComplexityCancel", "wait 1");
            Assert.Equal(2, PlayerProfile.I.data.ids["Ann"].complexity);
        }

        [Fact]
        public void TrophiesShowEarnedOnesLockedOnesGreyedAndPressingOneDescribesIt()
        {
            NewProfile("Ann");
            // An earned trophy shows its own sprite; a locked one uses the _dis sprite.
            Player.I.achievements[(int)AchievementType.Miller] = 1;
            string screen = Game.Do("click TrophiesButton", "wait 1", "screen");
            Assert.Contains("sprite miller  [click: TrophyMiller]", screen);
            Assert.Contains("sprite gardener_dis  [click: TrophyGardener]", screen);

            // Pressing a trophy shows its name and what earns it.
            screen = Game.Do("press TrophyMiller", "screen");
            Assert.Contains("\"Miller\"", screen);
            Assert.Contains("\"Build a mill.\"", screen);
        }

        [Fact]
        public void TheMusicPlayerPlaysPausesAndSavesTracksAndTheSketchesAndGuidePage()
        {
            NewProfile("Ann");
            string saved = Path.Combine(Application.persistentDataPath, "track.ogg");
            Assert.Contains("\"Track 6\"", Game.Do("click BonusButton", "wait 1", "click BonusMusic", "wait 1", "screen"));
            Assert.Contains("playing track_02", Game.Do("click Track2Play", "wait 1", "screen"));
            Assert.DoesNotContain("playing", Game.Do("click Track2Pause", "wait 1", "screen"));
            // With no save path in the environment, the download writes nothing.
            Game.Do("click Track2Download");
            Assert.False(File.Exists(saved));
            // Set to a file path, the variable makes the download write the track there. It is
            // cleared right after so later steps see none.
            Environment.SetEnvironmentVariable("FILEBROWSER_SAVE_PATH", saved);
            Game.Do("click Track2Download");
            Environment.SetEnvironmentVariable("FILEBROWSER_SAVE_PATH", null);
            Assert.True(File.Exists(saved));

            Game.Do("click MusicOk", "wait 1", "click BonusButton", "wait 1", "click BonusSketches", "wait 1");
            // Next and Prev step between the sketches.
            Assert.Contains("image sketch_2", Game.Do("click SketchNext", "screen"));
            Assert.Contains("image sketch_1", Game.Do("click SketchPrev", "screen"));

            Game.Do("click SketchExit", "wait 1", "click BonusButton", "wait 1", "click BonusGuide", "wait 1");
            // The guide opens on a world and lists its levels. The third level of world 2 is level
            // 16, and each back button returns one step.
            Assert.Contains("\"World 2: levels 14-25\"", Game.Do("click GuideLocation2", "screen"));
            Assert.Contains("image level_16", Game.Do("click GuideLevel3", "screen"));
            Assert.Contains("\"Level 16\"", Game.Do("click GuideFullSizeBack", "screen"));
            Assert.Contains("[click: GuideLocation5]", Game.Do("click GuideLevelsBack", "screen"));
        }

        [Fact]
        public void TheCollectionShowsUnlockedItemsWithTheirInfoAndGoesBack()
        {
            NewProfile("Ann");
            Player.I.comicsShowed[0] = 1;
            // Only the first item is unlocked, so its entry is shown and another item's entry is
            // absent.
            Player.I.collectionitemUnlock[0] = 1;
            string screen = Game.Do("click PlayButton", "wait 2", "click CollectionButton", "wait 2", "screen");
            Assert.Contains("sprite coll_anchor  [click: Item_anchor]", screen);
            Assert.DoesNotContain("Item_troll_club", screen);
            Assert.Contains("\"An old anchor from a sunken ship.\"", Game.Do("click Item_anchor", "screen"));

            // The collection's buttons lead to the map and to the menu.
            Game.Do("click MapButton", "wait 2");
            Assert.Equal("MetaMap", Game.Scene);
            Game.Do("click CollectionButton", "wait 2", "click MenuButton", "wait 2");
            Assert.Equal("MainMenu", Game.Scene);
        }

        [Fact]
        public void ComicsPagesAdvanceOnClicksAndTheControllerThenLoadsTheLevel()
        {
            NewProfile("Ann");
            // With level 50 open, Play shows Comics06 and marks it shown at index 5. Its pages
            // open one by one, and the last loads level 50.
            Player.I.MaxAvailableLevel = 50;
            Game.Do("click PlayButton", "wait 2");
            Assert.Equal("Comics06", Game.Scene);
            Assert.Equal(1, Player.I.comicsShowed[5]);
            Assert.Contains("sprite comics06_page2  (Opened)", Game.Do("click NextButton", "wait 1", "screen"));

            Game.Do("click NextButton", "wait 1", "click NextButton", "wait 2");
            Assert.Equal("Game_temp", Game.Scene);
            Assert.Equal(50, Player.I.CurrentLevel);
        }

        [Fact]
        public void QuitAsksNoGoesBackAndYesSavesAndEnds()
        {
            NewProfile("Ann");
            // The volume is changed in memory only. No closes the confirm without quitting.
            Player.I.MusicVolume = 20;
            Assert.Contains("[click: ConfirmNo]", Game.Do("click ExitButton", "wait 1", "screen"));
            Assert.DoesNotContain("[click: ConfirmNo]", Game.Do("click ConfirmNo", "wait 1", "screen"));
            Assert.False(EngineHost.QuitRequested);

            // Yes quits and saves: after 100 is set in memory, Load brings back the saved 20.
            Game.Do("click ExitButton", "wait 1", "click ConfirmYes");
            Assert.True(EngineHost.QuitRequested);
            Player.I.MusicVolume = 100;
            Player.I.Load();
            Assert.Equal(20, Player.I.MusicVolume);
        }

        [Fact]
        public void TheMenuShowsTheCopyrightAndTheLoaderTheLogo()
        {
            NewProfile("Ann");
            Assert.Contains("\"© 2024. All rights reserved.\"", Game.Do("screen"));
            Assert.Contains("texture Logo", Game.Do("click PlayButton", "wait 0.6", "screen"));
        }

        [Fact]
        public void DeclineOnTheMapRestoresAndClosesTheSettings()
        {
            NewProfile("Ann");
            // On the map, Cancel also restores the sound volume and closes the settings window.
            Player.I.comicsShowed[0] = 1;
            Game.Do("click PlayButton", "wait 2", "click SettingsButton", "wait 1", "set SoundSlider 0.2");
            string screen = Game.Do("click SettingsCancel", "wait 1", "screen");
            Assert.Equal(50, Player.I.SoundVolume);
            Assert.DoesNotContain("[click: SettingsCancel]", screen);
        }

        [Fact]
        public void AWindowClosedAsSoonAsItOpensOrHiddenWithAllClosesWithItsBackdrop()
        {
            NewProfile("Ann");
            // Ok is pressed in the same step as the open, yet both the window and its shadow end
            // closed.
            string screen = Game.Do("click SettingsButton", "click SettingsOk", "wait 1", "screen");
            Assert.DoesNotContain("[click: SettingsOk]", screen);
            Assert.DoesNotContain("window_shadow", screen);

            // The menu and the map hide all windows as they leave the scene.
            Game.Do("click SettingsButton");
            // HideAll closes the open window and its shadow as well.
            MainMenuManager.I.windowManager.HideAll();
            screen = Game.Do("wait 1", "screen");
            Assert.DoesNotContain("[click: SettingsOk]", screen);
            Assert.DoesNotContain("window_shadow", screen);
        }

        [Fact]
        public void AWindowOpenedWhileTheBackdropFadesOutKeepsTheBackdrop()
        {
            NewProfile("Ann");
            // Ok and the next window's button come with no wait between them, so the new window
            // opens while the shadow fades. The shadow then stays at alpha 0.4.
            string screen = Game.Do("click SettingsButton", "wait 1", "click SettingsOk", "click ComplexityButton", "wait 1", "screen");
            Assert.Contains("[click: ComplexityOk]", screen);
            Assert.Contains("window_shadow alpha 0.4", screen);
            // The fade-out that the window stopped is over: the next one takes its own 0.2 s.
            Assert.Contains("window_shadow", Game.Do("click ComplexityOk", "wait 1", "click SettingsOk", "wait 0.1", "screen"));
            Assert.DoesNotContain("window_shadow", Game.Do("wait 1", "screen"));
        }

        /// <summary>The menu's window manager set to show and hide together, with no backdrop.</summary>
        [Fact]
        public void WindowsShownAndHiddenTogetherWithoutABackdropRaiseNoError()
        {
            NewProfile("Ann");
            wqWindowManager manager = MainMenuManager.I.windowManager;
            // The private show-and-hide-together mode is forced on and the shadow removed, to run
            // that path with no backdrop.
            typeof(wqWindowManager).GetField("isShowHideTogether", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, true);
            manager.shadow = null;
            // Console.Error is swapped for a StringWriter and restored in finally, so any reported
            // exception can be checked after the steps.
            TextWriter stderr = Console.Error;
            StringWriter errors = new StringWriter();
            Console.SetError(errors);
            try
            {
                Game.Do("click SettingsButton", "wait 1", "click SettingsOk", "wait 1");
                // A second pass runs with hideshadow off; the window must still close.
                manager.hideshadow = false;
                Assert.DoesNotContain("[click: SettingsOk]", Game.Do("click SettingsButton", "wait 1", "click SettingsOk", "wait 1", "screen"));
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.DoesNotContain("[exception]", errors.ToString());
        }

        [Fact]
        public void ACollectionEntryDescribesItsItemOnEveryPress()
        {
            NewProfile("Ann");
            Player.I.comicsShowed[0] = 1;
            Player.I.collectionitemUnlock[0] = 1;
            Game.Do("click PlayButton", "wait 2", "click CollectionButton", "wait 2");
            // A second press on the same entry still shows the item's name.
            Assert.Contains("\"Anchor\"", Game.Do("press Entry_anchor", "screen"));
            Assert.Contains("\"Anchor\"", Game.Do("press Entry_anchor", "screen"));
        }

        [Fact]
        public void ClosingTheGuideWithItsCrossGivesBackTheExitButton()
        {
            NewProfile("Ann");
            // Opening a guide location disables the exit button. Closing with the cross must
            // enable it again, shown by the quit confirm opening.
            Game.Do("click BonusButton", "wait 1", "click BonusGuide", "wait 1", "click GuideLocation1");
            Assert.Contains("[click: ExitButton, disabled]", Game.Do("screen"));
            Assert.Contains("[click: ConfirmYes]", Game.Do("click GuideExit", "wait 1", "click ExitButton", "wait 1", "screen"));
        }

        /// <summary>The placeholder tracks are alike, so the test's copies are given their names for a while.</summary>
        [Fact]
        public void EachDownloadButtonSavesItsOwnTrack()
        {
            NewProfile("Ann");
            string audio = Path.Combine(Application.dataPath, "StreamingAssets", "Audio");
            string saved = Path.Combine(Application.persistentDataPath, "track.ogg");
            Environment.SetEnvironmentVariable("FILEBROWSER_SAVE_PATH", saved);
            try
            {
                // Each track gets its own name as content, so a saved copy shows which button
                // wrote it.
                for (int i = 1; i <= 6; i++)
                {
                    File.WriteAllText(Path.Combine(audio, "track_0" + i + ".ogg"), "track_0" + i);
                }
                Game.Do("click BonusButton", "wait 1", "click BonusMusic", "wait 1");
                for (int i = 1; i <= 6; i++)
                {
                    // Each button must save the track with its own number.
                    Game.Do("click Track" + i + "Download");
                    Assert.Equal("track_0" + i, File.ReadAllText(saved));
                }
            }
            finally
            {
                // Clears the variable, deletes the saved copy and writes each track back as an
                // empty file.
                Environment.SetEnvironmentVariable("FILEBROWSER_SAVE_PATH", null);
                File.Delete(saved);
                for (int i = 1; i <= 6; i++)
                {
                    File.WriteAllText(Path.Combine(audio, "track_0" + i + ".ogg"), "");
                }
            }
        }
    }
}
