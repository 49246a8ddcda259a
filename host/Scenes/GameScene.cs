using System.Collections.Generic;
using UnityEngine;
using TimeManagerEngine.Host.Prefabs;

namespace TimeManagerEngine.Host.Scenes
{
    /// <summary>
    /// The level scene (Game_temp): the managers that load and run the level of Player.CurrentLevel
    /// (LevelDataManager reads its file in its Start), the map under the main camera, and the GUI
    /// camera with the HUD, the windows and the dialogs (GameWindows). Each manager is a root object
    /// of its name; the roots stay inactive until GamePrefabs.Fill has set the prefab fields.
    /// </summary>
    public static class GameScene
    {
        /// <summary>
        /// Both cameras look at the middle of the map. The level's GUI code lays its panels out on
        /// a 2048 x 1536 screen (goal rows from x -720, dialog portraits at x -928), so the cameras
        /// show that many units.
        /// </summary>
        public static readonly Vector3 ViewCenter = new Vector3(512, 384, 0);
        public const float ViewHalfHeight = 768f;

        /// <summary>The roots made so far, for GamePrefabs.Fill.</summary>
        private static readonly List<GameObject> roots = new List<GameObject>();

        public static void Build()
        {
            Globals.Ensure();
            GameObject camera = SceneKit.Obj("Main Camera", null, ViewCenter.x, ViewCenter.y);
            camera.AddComponent<Camera>().orthographicSize = ViewHalfHeight;
            camera.AddComponent<tk2dCamera>();
            camera.AddComponent<tk2dUIManager>();

            GameObject map = Map();
            Add<PathGraph>();
            Add<PathesUtility>();
            Add<HexGrid>();
            Add<ObjectsDataManager>();
            ObjectsManager objects = Add<ObjectsManager>();
            objects.hallsList = new List<BaseMapObject>();
            objects.firemans = new List<Fireman>();
            objects.questresurce = new List<Obstacle>();
            objects.questObject = new QuestObject[0];
            // A tap on the ground, off the map objects, drops the selection and the path highlight.
            tk2dUIItem ground = map.AddComponent<tk2dUIItem>();
            ground.sendMessageTarget = objects.gameObject;
            ground.SendMessageOnClickMethodName = "OnBGColliderClicked";
            GameLogicManager logic = Add<GameLogicManager>();
            Add<TaskManager>();
            Add<ActionsQueueManager>();
            Add<BoostsManager>();
            Add<EnemyManager>();
            Add<EnvironmentManager>();
            BackTextureManager backTexture = Add<BackTextureManager>();
            GameObject backCamera = SceneKit.Obj("BackTextureCamera", backTexture.gameObject, 0, 0, false);
            backTexture.backTextureCamera = backCamera.AddComponent<Camera>();
            backTexture.backTK2dCamera = backCamera.AddComponent<tk2dCamera>();
            Add<EffectManager>();
            Add<DiseaseUnitManager>().objectsManager = objects;
            Add<BreakingBuildManager>().objectsManager = objects;

            GameWindows gui = new GameWindows(ViewCenter);
            roots.Add(gui.Root);
            // Made after the managers that its DoAwake subscribes to.
            Add<AchievementManager>().panel = gui.AchievementPanel;
            gui.InfoPanels(Add<InfoPanelManager>());
            gui.ActionPanels(Add<ActionPanelsManager>());
            // Last, so that every other Start of the scene has run when it loads the level in its own.
            Add<LevelDataManager>();

            // Nothing in the level's code opens the goals window: it opens once the level is
            // loaded (its OnEnable lists the goals that TaskManager has by then).
            logic.event_levelStarted += level => gui.Windows.Manager.ShowWnd("StartPanel");

            foreach (GameObject root in roots)
            {
                GamePrefabs.Fill(root);
            }
            roots.Clear();
            SceneKit.End();
        }

        /// <summary>The ground under the map objects; Background picks its sprite by level.</summary>
        private static GameObject Map()
        {
            GameObject map = SceneKit.Obj("Map", null, ViewCenter.x, ViewCenter.y);
            map.transform.localPosition = new Vector3(ViewCenter.x, ViewCenter.y, 100);
            Background background = map.AddComponent<Background>();
            background.backAtlas = SceneKit.Atlas;
            background.backSprite = map.AddComponent<tk2dSprite>();
            return map;
        }

        /// <summary>A manager on a root object of its own name.</summary>
        private static T Add<T>() where T : Component
        {
            GameObject go = SceneKit.Obj(typeof(T).Name);
            roots.Add(go);
            return go.AddComponent<T>();
        }
    }
}
