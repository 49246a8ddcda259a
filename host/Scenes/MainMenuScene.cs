/*
 * Builds the main menu scene: texts and the level timer first, then the menu buttons on the bottom
 * panel, then every window that MainMenuManager opens. Windows are all added before Players and
 * Bonus wire them, because those two need the BonusPanel and the guide object to exist.
 * MainMenuManager's windowManager is assigned directly. Its other fields are then set by name with
 * the objects kept along the way, and the field names are used as they stand, SkecthPanel
 * included.
 */
using System;
using UnityEngine;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The first scene: the menu buttons on the bottom panel, and the windows that MainMenuManager,
    /// BonusPanel and the settings open.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            SceneKit.Begin();
            // Its Awake retitles the window through user32, which only Windows has.
            if (System.OperatingSystem.IsWindows())
            {
                SceneKit.Obj("WindowTitle").AddComponent<WindowsSetTitle>();
            }

            GameObject ui = SceneKit.Obj("MainMenu");
            SceneKit.Sprite("Background", ui, "main_menu_background");
            // The game name starts blank and gets its text from the localization id
            // windowname_txt_ce.
            GameObject gameName = SceneKit.Text("GameName", ui, "", 0, 250).gameObject;
            gameName.AddComponent<LocalizationItem>().stringId = "windowname_txt_ce";
            tk2dTextMesh welcomeText = SceneKit.Text("WelcomeLabel", ui, "", 0, 180);
            welcomeText.gameObject.AddComponent<WelcomeText>().welcomeText = welcomeText;
            GameObject welcome = welcomeText.gameObject;
            tk2dTextMesh copyright = SceneKit.Text("Copyright", ui, "", 0, -350);
            copyright.gameObject.AddComponent<CopyrightText>().copyrightText = copyright;
            // Left enabled here, the one scene where its Start does not start the level clock.
            CommonWindows.LevelTimer(ui, true);

            MainMenuManager manager = SceneKit.Obj("MainMenuManager", ui).AddComponent<MainMenuManager>();

            Animation bottomPanelAnim = SceneKit.BottomPanel(ui, -250);
            GameObject bottomPanel = bottomPanelAnim.gameObject;
            // Play sits at y = 60. The five buttons of the middle row sit at y = 0, from x = -300
            // to 300 in steps of 150, and Exit sits at y = -60, all relative to the bottom panel
            // at -250.
            SceneKit.Button("PlayButton", bottomPanel, "Play", manager, "MoveToMap", 0, 60);
            GameObject profiles = SceneKit.Button("ProfilesButton", bottomPanel, "Profiles", manager, "OpenPlayerPanel", -300, 0).gameObject;
            GameObject trophies = SceneKit.Button("TrophiesButton", bottomPanel, "Trophies", manager, "OpenAchievementsPanel", -150, 0).gameObject;
            SceneKit.Button("SettingsButton", bottomPanel, "Settings", manager, "OpenSettingsPanel", 0, 0);
            GameObject bonus = SceneKit.Button("BonusButton", bottomPanel, "Bonus", manager, "OpenBonusPanel", 150, 0).gameObject;
            GameObject otherGames = SceneKit.Button("OtherGamesButton", bottomPanel, "Other games", manager, "OpenOtherGames", 300, 0).gameObject;
            GameObject exit = SceneKit.Button("ExitButton", bottomPanel, "Exit", manager, "OnButtonQuit_Click", 0, -60).gameObject;

            Windows windows = new Windows(ui);
            // PlayersPanel is only created here; its slots are added later by Players.
            PlayersPanel players = windows.Add<PlayersPanel>("PlayersPanel", "Profiles");
            CommonWindows.NewPlayer(windows);
            Achievements(windows);
            CommonWindows.Settings(windows);
            BonusPanel bonusPanel = windows.Add<BonusPanel>("BonusPanel", "Bonus");
            BonusWindows.Music(windows);
            GameObject sketch = BonusWindows.Sketch(windows);
            GameObject guide = BonusWindows.Guide(windows);
            CommonWindows.Confirm(windows);
            CommonWindows.Message(windows);
            // These two come last because they use bonusPanel and guide, which exist only after
            // the Add calls above.
            Players(players, bonusPanel);
            Bonus(bonusPanel, guide);

            manager.windowManager = windows.Manager;
            SceneKit.Set(manager, "bottomPanelAnim", bottomPanelAnim);
            SceneKit.Set(manager, "shadowScene", SceneKit.Shadow("ShadowScene", ui));
            SceneKit.Set(manager, "exitButton", exit);
            SceneKit.Set(manager, "trophyButton", trophies);
            SceneKit.Set(manager, "welcomeLabel", welcome);
            SceneKit.Set(manager, "profilesButton", profiles);
            SceneKit.Set(manager, "bonusButton", bonus);
            SceneKit.Set(manager, "gameNameText", gameName);
            SceneKit.Set(manager, "otherGamesButton", otherGames);
            SceneKit.Set(manager, "SkecthPanel", sketch);
            SceneKit.Set(manager, "CollectorsGuidePanel", guide);
            SceneKit.End();
        }

        /// <summary>
        /// A slot per possible profile; Create and Delete are BonusPanel's handlers, as the code has
        /// them.
        /// </summary>
        private static void Players(PlayersPanel panel, BonusPanel bonusPanel)
        {
            GameObject go = panel.gameObject;
            // All three arrays are sized Player.MAX_IDS, one entry per slot. Slot i sits at y =
            // 180 - 60i.
            panel.playerButtons = new tk2dUIItem[Player.MAX_IDS];
            panel.playerNames = new tk2dTextMesh[Player.MAX_IDS];
            panel.selectedMarks = new GameObject[Player.MAX_IDS];
            for (int i = 0; i < Player.MAX_IDS; i++)
            {
                tk2dUIItem slot = SceneKit.Button("Player" + (i + 1), go, "", panel, "OnButtonPlayer_Clicked", 0, 180 - 60 * i);
                panel.playerButtons[i] = slot;
                // Each slot's name label is the tk2dTextMesh found on the slot object itself.
                panel.playerNames[i] = slot.GetComponent<tk2dTextMesh>();
                panel.selectedMarks[i] = SceneKit.Sprite("Selected", slot.gameObject, "profile_selected", -150, 0).gameObject;
            }
            // Create and Delete take BonusPanel delegates rather than method names on
            // PlayersPanel.
            SceneKit.Button("CreatePlayer", go, "Create", bonusPanel.OnButtonCreate_Clicked, -200, -220);
            SceneKit.Button("DeletePlayer", go, "Delete", bonusPanel.OnButtonDelete_Clicked, 0, -220);
            SceneKit.Button("PlayersOk", go, "OK", panel, "OnButtonOk_Clicked", 200, -220);
        }

        private static void Achievements(Windows windows)
        {
            AchievementsPanel panel = windows.Add<AchievementsPanel>("AchievementsPanel", "Trophies");
            GameObject go = panel.gameObject;
            // i only drives the layout: five trophies per row, x from -300 to 300 in steps of 150,
            // with rows at y 150, 20, -110 and so on.
            int i = 0;
            // One trophy per value of AchievementType, taken in the order Enum.GetValues returns
            // them.
            foreach (AchievementType type in Enum.GetValues(typeof(AchievementType)))
            {
                GameObject trophy = SceneKit.Obj("Trophy" + type, go, -300 + 150 * (i % 5), 150 - 130 * (i / 5));
                AchievementElement element = trophy.AddComponent<AchievementElement>();
                element.type = type;
                element.trophieAtlas = SceneKit.Atlas;
                element.trophieSprite = trophy.AddComponent<tk2dSprite>();
                trophy.AddComponent<BoxCollider>();
                tk2dUIItem item = trophy.AddComponent<tk2dUIItem>();
                // Down and up messages go to the trophy itself, so its description shows while it
                // is held.
                item.sendMessageTarget = trophy;
                item.SendMessageOnDownMethodName = "OnButtonAchievement_Down";
                item.SendMessageOnUpMethodName = "OnButtonAchievement_Up";
                i++;
            }

            AchievementDescription description = SceneKit.Obj("TrophyDescription", go).AddComponent<AchievementDescription>();
            // The description panel starts inactive and is shared by all trophies.
            description.panel = SceneKit.Obj("DescriptionPanel", description.gameObject, 0, 0, false);
            description.titleLabel = SceneKit.Text("DescriptionTitle", description.panel, "", 0, 30);
            description.bodyLabel = SceneKit.Text("DescriptionBody", description.panel, "", 0, -10);
            SceneKit.Button("TrophiesOk", go, "OK", panel, "OnButtonOk_Clicked", 0, -250);
        }

        private static void Bonus(BonusPanel panel, GameObject guide)
        {
            GameObject go = panel.gameObject;
            // The guide is the object returned by BonusWindows.Guide, so BonusPanel can watch it.
            panel.GuidePanel = guide;
            SceneKit.Button("BonusMusic", go, "Music", panel, "OnButtonMusic_Clicked", -200, 50);
            SceneKit.Button("BonusSketches", go, "Sketches", panel, "OnButtonSketch_Clicked", 0, 50);
            SceneKit.Button("BonusGuide", go, "Guide", panel, "OnButtonGuide_Clicked", 200, 50);
            SceneKit.Button("BonusOk", go, "OK", panel, "OnButtonOk_Clicked", 0, -200);
        }
    }
}
