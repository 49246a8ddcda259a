using UnityEngine;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The level's GUI under the object "tk2dCameraGUI": the HUD (resources, star timer, goals,
    /// and the game panel with the pause button and the boosts), the windows of GameGUIManager's
    /// window manager, the dialog and tutorial managers whose prefabs appear in front of it, the
    /// blocker, the scene fade; and the hint and message panels over the map. Positions are in the
    /// 2048 x 1536 layout of the level's GUI code, around the middle of the screen.
    /// </summary>
    public sealed class GameWindows
    {
        /// <summary>
        /// The most kinds of resource in one cost of the action table (act_build_fireman_house03), for
        /// the hint and no-resources slots.
        /// </summary>
        private const int MaxCostKinds = 5;
        private const int GoalSlots = 6;

        /// <summary>The root: the GUI camera.</summary>
        public readonly GameObject Root;
        public readonly Windows Windows;
        public readonly GameAchievementPanel AchievementPanel;

        public GameWindows(Vector3 center)
        {
            GameObject gui = SceneKit.Obj("tk2dCameraGUI", null, center.x, center.y);
            Root = gui;
            gui.AddComponent<Camera>().orthographicSize = GameScene.ViewHalfHeight;

            // Hall and NoResourcesPanel find the top panel's line as child 7 of
            // tk2dCameraGUI/child 0/child 0/child 0.
            GameObject anchor = SceneKit.Obj("Anchor", gui);
            GameObject hud = SceneKit.Obj("HUD", anchor);
            TopPanel(hud);
            GameObject gamePanel = SceneKit.Obj("GamePanel", hud, 0, 0, false);
            AchievementPanel = Achievement(hud);

            Windows = new Windows(gui);
            StartPanel();
            StartMessage();
            Pause();
            CommonWindows.Settings(Windows);
            CommonWindows.Confirm(Windows);
            Message();
            Finish();

            // The tutorials launch before the dialog when game time starts: the launch of tutorials
            // 12, 14, 19 and 22 unpauses the timer, which the dialog then pauses while it is open.
            TutorialsManager tutorials = SceneKit.Obj("TutorialsManager", gui).AddComponent<TutorialsManager>();
            SceneKit.Set(tutorials, "implementationsPrefabsDescriptions", new TutorialsManager.ImplementationPrefabDescription[0]);
            DialogsManager dialogs = SceneKit.Obj("DialogsManager", gui).AddComponent<DialogsManager>();
            SceneKit.Set(dialogs, "implementationsPrefabsDescriptions", new DialogsManager.ImplementationPrefabDescription[0]);

            GameGUIManager manager = SceneKit.Obj("GameGUIManager", gui).AddComponent<GameGUIManager>();
            manager.windowManager = Windows.Manager;
            manager.gamePanel = gamePanel;
            GamePanel(gamePanel);
            GameObject blocker = SceneKit.Obj("UIBlocker", gui, 0, 0, false);
            blocker.transform.localPosition = new Vector3(0, 0, -5);
            blocker.AddComponent<BoxCollider>().size = new Vector3(2048, 1536, 1);
            manager.uiBlocker = blocker;
            SceneKit.Set(manager, "shadowScene", SceneKit.Shadow("ShadowScene", gui));
            LevelGuide(gui, hud.transform.Find("TopPanel").gameObject, gamePanel, tutorials.gameObject);
        }

        /// <summary>
        /// The top panel: its children 0 to 7 are the background, the four resources, the timer,
        /// the goals and the line (its bottom edge, which the trade and no-resources panels stay
        /// under).
        /// </summary>
        private static void TopPanel(GameObject hud)
        {
            GameObject top = SceneKit.Obj("TopPanel", hud, 0, 690);
            SceneKit.Sprite("TopPanelBackground", top, "hud_top_panel");
            ResourcesHavePanel resources = top.AddComponent<ResourcesHavePanel>();
            resources.valueFood = Resource(top, "Food", "resurses_food_1", -900);
            resources.valueWood = Resource(top, "Wood", "resurses_wood_1", -750);
            resources.valueStone = Resource(top, "Stone", "resurses_stone_1", -600);
            resources.valueGem = Resource(top, "Gem", "resurses_cristall_1", -450);
            Timer(top);
            Goals(top);
            SceneKit.Obj("TopPanelLine", top, 0, -150);
        }

        private static tk2dTextMesh Resource(GameObject top, string name, string spriteName, float x)
        {
            GameObject icon = SceneKit.Sprite(name, top, spriteName, x, 20).gameObject;
            return SceneKit.Text(name + "Value", icon, "0", 60, 0);
        }

        /// <summary>The level number, the time bar, and the three stars that the limits take away.</summary>
        private static void Timer(GameObject top)
        {
            // The component sits on the HUD, outside the top panel that the guide hides, so that its loop runs on.
            TimerPanel timer = top.transform.parent.gameObject.AddComponent<TimerPanel>();
            GameObject go = SceneKit.Obj("Timer", top, 600, 20);
            timer.levelNumber = SceneKit.Text("LevelNumber", go, "", 0, 45);
            timer.timeProgress = SceneKit.Obj("TimeProgress", go).AddComponent<tk2dUIProgressBar>();
            timer.timeProgress.Value = 1;
            timer.timeProgressFiller = SceneKit.Sprite("TimeProgressFiller", timer.timeProgress.gameObject, "timer_bar_filler").gameObject;
            timer.stars = new GameObject[Player.MAX_STARS];
            timer.starsAnims = new Animation[Player.MAX_STARS];
            for (int i = 0; i < Player.MAX_STARS; i++)
            {
                GameObject star = SceneKit.Sprite("Star" + (i + 1), go, "timer_star", 80 - 80 * i, -45).gameObject;
                Animation alert = star.AddComponent<Animation>();
                alert.playAutomatically = false;
                alert.clip = new AnimationClip("timer_star_alert", 1f);
                alert.AddClip(alert.clip, alert.clip.name);
                timer.stars[i] = star;
                timer.starsAnims[i] = alert;
            }
            timer.hideEffect = SceneKit.Obj("StarHideEffect", go, 0, 0, false).AddComponent<ParticleSystem>();
            timer.hideEffect.duration = 0.5f;
        }

        /// <summary>
        /// A row per goal slot: icon, text and the sweep effect, which runs until TasksPanel stops
        /// it on its way back.
        /// </summary>
        private static void Goals(GameObject top)
        {
            TasksPanel tasks = SceneKit.Obj("Goals", top, 0, -150).AddComponent<TasksPanel>();
            tasks.taskIconsAtlas = SceneKit.Atlas;
            tasks.tasks = new tk2dTextMesh[GoalSlots];
            tasks.tasksIcons = new tk2dBaseSprite[GoalSlots];
            tasks.tasksEndEffect = new ParticleSystem[GoalSlots];
            for (int i = 0; i < GoalSlots; i++)
            {
                GameObject row = SceneKit.Obj("Goal" + (i + 1), tasks.gameObject);
                tasks.tasksIcons[i] = SceneKit.Sprite("GoalIcon", row, "task_icon", -30, 0);
                tasks.tasks[i] = SceneKit.Text("GoalText", row, "", 0, 0);
                ParticleSystem effect = SceneKit.Obj("GoalDoneEffect", row, 0, 0, false).AddComponent<ParticleSystem>();
                effect.loop = true;
                tasks.tasksEndEffect[i] = effect;
            }
        }

        /// <summary>The controls of play, shown by GameGUIManager.ShowGamePanel: pause and the boosts.</summary>
        private void GamePanel(GameObject gamePanel)
        {
            wqWindowManager windowManager = Windows.Manager;
            // The level's code has no opener for the pause window; its Continue sets game time
            // running again, so opening it stops game time.
            SceneKit.Button("PauseButton", gamePanel, "Pause", () =>
            {
                AppTimer.I.gameTimeScale = 0;
                windowManager.ShowWnd("PausePanel");
            }, 940, 560);
            // Nor for the level's guide, whose Close sets game time running again.
            SceneKit.Button("GuideButton", gamePanel, "Guide", () =>
            {
                AppTimer.I.gameTimeScale = 0;
                windowManager.ShowWnd("LevelCollectorsGuidePanel");
            }, 800, 560);
            Boost(gamePanel, "BoostFreeze", BoostsManager.BoostType.FreezeTime, -900);
            Boost(gamePanel, "BoostSpeed", BoostsManager.BoostType.MovementSpeed, -760);
            Boost(gamePanel, "BoostWork", BoostsManager.BoostType.WorkSpeed, -620);
        }

        /// <summary>A boost button: a click sends OnClick to its UIBoostItem.</summary>
        private static void Boost(GameObject gamePanel, string name, BoostsManager.BoostType type, float x)
        {
            GameObject go = SceneKit.Obj(name, gamePanel, x, -660);
            go.AddComponent<BoxCollider>().size = new Vector3(120, 120, 1);
            tk2dUIItem item = go.AddComponent<tk2dUIItem>();
            item.sendMessageTarget = go;
            item.SendMessageOnClickMethodName = "OnClick";
            UIBoostItem boost = go.AddComponent<UIBoostItem>();
            boost.boostType = type;
            string sprite = name.ToLower();
            boost.sprite_background = SceneKit.Sprite("Background", go, sprite + "_background");
            GameObject foreground = SceneKit.Obj("Foreground", go);
            boost.sprite_foreground = foreground.AddComponent<tk2dFilledSprite>();
            boost.sprite_foreground.SetSprite(SceneKit.Atlas, sprite);
            boost.sprite_active = SceneKit.Sprite("Active", go, sprite + "_active", 0, 0, false);
            boost.workTimeProgressBar = SceneKit.Obj("WorkTime", go, 0, -80, false).AddComponent<tk2dUIProgressBar>();
            boost.sprite_coolDownLine = SceneKit.Sprite("CoolDownLine", go, "boost_cooldown_line");
        }

        /// <summary>The popup of a trophy or collection item earned in the level.</summary>
        private static GameAchievementPanel Achievement(GameObject hud)
        {
            GameAchievementPanel popup = SceneKit.Obj("AchievementPopup", hud, 0, 300).AddComponent<GameAchievementPanel>();
            popup.panel = SceneKit.Obj("AchievementPopupPanel", popup.gameObject, 0, 0, false);
            popup.titleLabel = SceneKit.Text("AchievementTitle", popup.panel, "", 0, 60);
            popup.bodyLabel = SceneKit.Text("AchievementBody", popup.panel, "", 0, 0);
            GameObject trophy = SceneKit.Obj("TrophyIcon", popup.panel, -300, 30);
            popup.achievementIcon = trophy.AddComponent<AchievementElement>();
            popup.achievementIcon.trophieAtlas = SceneKit.Atlas;
            popup.achievementIcon.trophieSprite = trophy.AddComponent<tk2dSprite>();
            popup.achievementIcon.Onlevel = true;
            popup.collectionIcon = SceneKit.Sprite("CollectionIcon", popup.panel, "coll_anchor", -300, 30);
            popup.collectionAtlas = SceneKit.Atlas;
            return popup;
        }

        /// <summary>The goals of the level, shown once it is loaded; OK starts it.</summary>
        private void StartPanel()
        {
            StartPanel panel = Windows.Add<StartPanel>("StartPanel", null);
            GameObject go = panel.gameObject;
            panel.textTitle = SceneKit.Text("StartTitle", go, "", 0, 500);
            panel.startPicturesAtlas = SceneKit.Atlas;
            panel.startPictureSprite = SceneKit.Obj("StartPicture", go, -500, 150).AddComponent<tk2dSprite>();
            panel.startLevelText = SceneKit.Text("StartLevelText", go, "", 200, 350);
            panel.tasks = new tk2dTextMesh[GoalSlots];
            for (int i = 0; i < GoalSlots; i++)
            {
                GameObject row = SceneKit.Obj("StartGoal" + (i + 1), go, 100, 220 - 70 * i, false);
                panel.tasks[i] = SceneKit.Text("StartGoalText", row, "", 0, 0);
            }
            SceneKit.Button("StartOk", go, "OK", panel, "OnButtonOk_Click", 0, -450);
        }

        /// <summary>The last word before play, opened when the dialog closes; closing it lets breakdowns and diseases begin.</summary>
        private void StartMessage()
        {
            StartMessage panel = Windows.Add<StartMessage>("StartMessage", null);
            SceneKit.Text("StartMessageText", panel.gameObject, "Good luck!", 0, 100);
            SceneKit.Button("StartMessageOk", panel.gameObject, "OK", panel, "OnButtonOk_Click", 0, -200);
        }

        private void Pause()
        {
            PausePanel panel = Windows.Add<PausePanel>("PausePanel", "Pause");
            GameObject go = panel.gameObject;
            SceneKit.Button("PauseContinue", go, "Continue", panel, "OnButtonContinue_Click", 0, 150);
            SceneKit.Button("PauseRestart", go, "Restart", panel, "OnButtonRestart_Click", 0, 70);
            SceneKit.Button("PauseSettings", go, "Settings", panel, "OnButtonSettings_Clicked", 0, -10);
            SceneKit.Button("PauseMap", go, "Map", panel, "OnButtonMap_Clicked", 0, -90);
            SceneKit.Button("PauseMenu", go, "Main menu", panel, "OnButtonMenu_Clicked", 0, -170);
        }

        /// <summary>The one-button message; its texts come from GUIPanelsParams when shown.</summary>
        private void Message()
        {
            MessagePanel panel = Windows.Add<MessagePanel>("MessagePanel", null);
            GameObject go = panel.gameObject;
            SceneKit.Set(panel, "textTitle", SceneKit.Text("MessageTitle", go, "", 0, 150));
            SceneKit.Set(panel, "textBody", SceneKit.Text("MessageBody", go, "", 0, 50));
            SceneKit.Button("MessageOk", go, "OK", panel, "OnButtonClick_Ok", 0, -150);
        }

        /// <summary>
        /// The level result: the stars earned, the trophies earned in the level, Next and Map. Its
        /// object starts active: FinishPanel subscribes to the goals in its Awake and hides itself.
        /// </summary>
        private void Finish()
        {
            FinishPanel panel = Windows.Add<FinishPanel>("FinishPanel", null);
            GameObject go = panel.gameObject;
            panel.textTitle = SceneKit.Text("FinishTitle", go, "", 0, 250);
            panel.stars = new GameObject[Player.MAX_STARS];
            for (int i = 0; i < Player.MAX_STARS; i++)
            {
                panel.stars[i] = SceneKit.Sprite("FinishStar" + (i + 1), go, "finish_star", -120 + 120 * i, 130).gameObject;
            }
            panel.achievementsGroup = SceneKit.Obj("FinishTrophies", go, 0, -20);
            SceneKit.Text("FinishTrophiesLabel", panel.achievementsGroup, "Trophies earned:", 0, 60);
            panel.achievements = new AchievementElement[5];
            for (int i = 0; i < panel.achievements.Length; i++)
            {
                GameObject trophy = SceneKit.Obj("FinishTrophy" + (i + 1), panel.achievementsGroup, -180 + 120 * i, 0);
                AchievementElement element = trophy.AddComponent<AchievementElement>();
                element.trophieAtlas = SceneKit.Atlas;
                element.trophieSprite = trophy.AddComponent<tk2dSprite>();
                element.Onlevel = true;
                element.finishPanel = panel;
                panel.achievements[i] = element;
            }
            panel.nextButton = SceneKit.Button("FinishNext", go, "Next level", panel, "OnButtonNext_Click", -120, -200).gameObject;
            SceneKit.Button("FinishMap", go, "Map", panel, "OnButtonMap_Click", 120, -200);
            go.SetActive(true);
        }

        /// <summary>
        /// The level's guide: the screenshot of each level (full size) and Close. While it is open
        /// it hides the top panel and the game panel, and the tutorials (child 2 of the GUI) unless
        /// a dialog runs.
        /// </summary>
        private void LevelGuide(GameObject gui, GameObject topPanel, GameObject gamePanel, GameObject tutorials)
        {
            LevelCollectorsGuidePanel panel = Windows.Add<LevelCollectorsGuidePanel>("LevelCollectorsGuidePanel", null);
            GameObject go = panel.gameObject;
            go.AddComponent<UnityEngine.UI.CanvasScaler>();
            panel.Screenshots = new UnityEngine.Sprite[Player.MAX_LEVEL];
            for (int i = 0; i < Player.MAX_LEVEL; i++)
            {
                panel.Screenshots[i] = SceneKit.Image("level_" + (i + 1));
            }
            panel.FullSizePanel = SceneKit.Obj("LevelGuideFullSizePanel", go);
            panel.InstructionImage = SceneKit.Obj("LevelGuideScreenshot", panel.FullSizePanel).AddComponent<UnityEngine.UI.RawImage>();
            SceneKit.UButton("LevelGuideClose", panel.FullSizePanel, "Close", panel.CloseButton, 0, -450);
            panel.TopPanel = topPanel;
            panel.BottomPanel = gamePanel;
            panel.ObjectsManager = gui;
            panel.TutorialManager = tutorials;
        }

        /// <summary>
        /// The hint panels over the map: panels[k] serves k + 1 kinds of cost, each with a slot
        /// per cost kind and one for the first reward kind; they stay under the top panel's line.
        /// </summary>
        public void InfoPanels(InfoPanelManager manager)
        {
            GameObject container = SceneKit.Obj("InfoPanels", manager.gameObject);
            container.transform.localPosition = new Vector3(0, 0, -50);
            manager.panelsContainer = container.transform;
            manager.panels = new InfoPanel[MaxCostKinds];
            for (int k = 0; k < MaxCostKinds; k++)
            {
                InfoPanel panel = SceneKit.Obj("InfoPanel" + (k + 1), container, 0, 0, false).AddComponent<InfoPanel>();
                GameObject go = panel.gameObject;
                panel.textTitle = SceneKit.Text("InfoTitle", go, "", 0, 60);
                panel.needGroup = SceneKit.Obj("Need", go, 0, 20);
                panel.textNeed = SceneKit.Text("NeedLabel", panel.needGroup, "", -150, 0);
                Slots(panel.needGroup, "Need", k + 1, out panel.needIcons, out panel.needValues);
                for (int i = 0; i <= k; i++)
                {
                    panel.needIcons[i].gameObject.SetActive(true);
                    panel.needValues[i].gameObject.SetActive(true);
                }
                panel.giveGroup = SceneKit.Obj("Give", go, 0, -20);
                panel.textGive = SceneKit.Text("GiveLabel", panel.giveGroup, "", -150, 0);
                panel.giveIcons = Prefabs.MapPrefabs.IconView(panel.giveGroup, "Give1", -40);
                panel.giveValues = SceneKit.Text("GiveValue1", panel.giveGroup, "", -10, 0);
                panel.enoughColor = Color.white;
                panel.notEnoughColor = new Color(1f, 0.3f, 0.3f);
                panel.TopPanelLine = Root.transform.Find("Anchor/HUD/TopPanel/TopPanelLine");
                manager.panels[k] = panel;
            }
        }

        /// <summary>The panel of missing resources and the no-way / no-well message over the map.</summary>
        public void ActionPanels(ActionPanelsManager manager)
        {
            NoResourcesPanel panel = SceneKit.Obj("NoResourcesPanel", manager.gameObject, 0, 0, false).AddComponent<NoResourcesPanel>();
            panel.transform.localPosition = new Vector3(0, 0, -50);
            SceneKit.Sprite("NoResourcesBackground", panel.gameObject, "no_resources_panel");
            Slots(panel.gameObject, "Missing", MaxCostKinds, out panel.icon, out panel.textValue);
            manager.noResourcesPanel = panel;
            manager.messageText = SceneKit.Text("ActionMessage", manager.gameObject, "", 0, 0, false);
            manager.messageText.transform.localPosition = new Vector3(0, 0, -50);
        }

        /// <summary>Resource slots in a row: an icon (GameIconView) with its amount.</summary>
        private static void Slots(GameObject parent, string name, int count, out GameIconView[] icons, out tk2dTextMesh[] values)
        {
            icons = new GameIconView[count];
            values = new tk2dTextMesh[count];
            for (int i = 0; i < count; i++)
            {
                GameObject slot = SceneKit.Obj(name + (i + 1), parent, -40 + 80 * i, 0, false);
                GameIconView icon = slot.AddComponent<GameIconView>();
                icon.iconSprite = slot.GetComponent<tk2dSprite>();
                icon.iconsAtlas = SceneKit.Atlas;
                icons[i] = icon;
                values[i] = SceneKit.Text(name + "Value" + (i + 1), parent, "", -10 + 80 * i, 0, false);
            }
        }
    }
}
