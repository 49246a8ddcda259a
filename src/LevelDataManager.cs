using System.IO;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Loads the current level into the level scene: reads Levels/level_NN.txt for
    /// Player.CurrentLevel and hands each part to its manager.
    /// </summary>
    public class LevelDataManager : wqLocalSingletonBehaviour<LevelDataManager>
    {
        LDLevel levelData = new LDLevel();

        void Start()
        {
            string filePath = Path.Combine(Application.streamingAssetsPath, "Levels/level_" + Player.I.CurrentLevel.ToString("D2") + ".txt");
            string json = File.ReadAllText(filePath);
            levelData.Clear();
            levelData = Newtonsoft.Json.JsonConvert.DeserializeObject<LDLevel>(json);

            // BreakingBuildManager and DiseaseUnitManager read these half a second after their
            // Start, so they are set before anything else.
            LDStartCondition start = levelData.start_condition;
            Player.I.crashbuildEnabled = start.crash_build.enabled;
            Player.I.crash_minTime = start.crash_build.min_time;
            Player.I.crash_maxTime = start.crash_build.max_time;
            Player.I.diseaseEnabled = start.disease.enabled;
            Player.I.disease_minTime = start.disease.min_time;
            Player.I.disease_maxTime = start.disease.max_time;

            LoadLevel();
        }

        void LoadLevel()
        {
            ObjectsManager.I.ClearAll();
            TaskManager.I.ClearAll();
            EnemyManager.I.ClearAll();
            EnvironmentManager.I.ClearAll();

            // The player's resources belong to the level: houses add their units to them as they
            // are created, so they are reset first.
            Player.I.ResourcesHave.Clear();

            PathGraph.I.LoadData(levelData.path_points);
            // Units read the boosts in their Start, so the boosts come before the houses.
            BoostsManager.I.LoadData(levelData.boosts);
            ObjectsManager.I.LoadData(levelData.objects);
            TaskManager.I.LoadData(levelData.start_condition, levelData.end_condition, levelData.tasks);
            // Added after the tasks subscribe, so resource goals count the starting amounts.
            LDStartCondition start = levelData.start_condition;
            Player.I.AddResources(new ResourcesAmount { food = start.food, wood = start.wood, stone = start.stone, gem = start.gem });
            EnemyManager.I.LoadData(levelData.enemies);
            // Reads the grid and the environment from the level file itself.
            BackTextureManager.I.StartCreatingTexture();

            GameLogicManager.I.OnLevelStart();
        }

        /// <summary>
        /// True when the level holds an object of this type, or a building place that builds it.
        /// </summary>
        public bool IsBuildingPresent(ObjectType type)
        {
            return levelData.objects.Any(a => a.type == (int)type
                || (a.type == (int)ObjectType.Obj_BuildingPlace && a.additionalInfo_1 == (int)type));
        }

        /// <summary>
        /// True when the collection item with this index (0..13) is already unlocked for the
        /// player.
        /// </summary>
        public bool CheckCollectionItemUnlock(int index)
        {
            return Player.I.collectionitemUnlock[index] >= 1;
        }

        /// <summary>
        /// Stops the running attempt; the caller then loads the level scene again
        /// (GameGUIManager.MoveToGame), whose Start loads the level afresh.
        /// </summary>
        public void RestartLevel()
        {
            StopAllCoroutines();
            AppTimer.I.gameTimeScale = 0f;
        }
    }
}
