/*
 * Grants a fixed set of achievements through the scene's AchievementManager on every frame in
 * which the openachievment flag is on.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class AchivTest : MonoBehaviour

    {
        /// <summary>
        /// While this is true, every Update repeats all the grants below. Nothing in this class
        /// resets it, so it stays on until whoever set it clears it.
        /// </summary>
        public bool openachievment = false;

        private AchievementManager achievementManager;


        void Start()
        {
            // Looked up only once. An AchievementManager must exist in the scene at Start, because
            // Update uses this reference without a null check.
            achievementManager = FindObjectOfType<AchievementManager>();

        }
        void Update()
        {
            if (openachievment == true)
            {
                // Thirteen achievement types are granted in this fixed order, with one
                // EarnAchievement call for each.
                achievementManager.EarnAchievement(AchievementType.BestoftheBest);
                achievementManager.EarnAchievement(AchievementType.Worker);
                achievementManager.EarnAchievement(AchievementType.Gremlin100);
                achievementManager.EarnAchievement(AchievementType.Humourist);
                achievementManager.EarnAchievement(AchievementType.Expert01);
                achievementManager.EarnAchievement(AchievementType.Expert02);
                achievementManager.EarnAchievement(AchievementType.Expert03);
                achievementManager.EarnAchievement(AchievementType.Expert04);
                achievementManager.EarnAchievement(AchievementType.ClearRoads);
                achievementManager.EarnAchievement(AchievementType.Gardener);
                achievementManager.EarnAchievement(AchievementType.Miller);
                achievementManager.EarnAchievement(AchievementType.OctopusHunter);
                achievementManager.EarnAchievement(AchievementType.Healer);

            }

           
        }

        
    }
}
