using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// The level result window. When TaskManager reports every goal done, the level ends: game time
    /// and the star timer stop, the stars earned (Player.currStarsAmount) are recorded in the
    /// profile and the next level opens. The finish effect plays, and when it ends this window shows
    /// the stars and the trophies earned in the level. Next goes on to the next level and Map to the
    /// map, each through the comic of the part of the story that the opened level starts, the first
    /// time it is due.
    /// The window subscribes in its Awake, so its object starts active in the scene and hides itself
    /// there until the level ends.
    /// </summary>
    public class FinishPanel : wqWindowCustomClip
    {
        /// <summary>
        /// The level each comic leads to, by its slot in Player.comicsShowed (ComicsNN is slot
        /// NN - 1). The main menu shows the first one and, when level 50 was opened elsewhere, the
        /// sixth; the last one follows the last level.
        /// </summary>
        private static readonly int[] comicsLevels = { 1, 14, 26, 38, 49, 50, Player.MAX_LEVEL + 1 };

        public tk2dTextMesh textTitle;

        /// <summary>One object per star, shown for the stars earned.</summary>
        public GameObject[] stars;

        /// <summary>Shown when trophies were earned in the level; holds the trophy slots.</summary>
        public GameObject achievementsGroup;
        public AchievementElement[] achievements;

        /// <summary>Hidden after the last level, which has no next one.</summary>
        public GameObject nextButton;

        private bool isLevelFinished;
        private int finishedLevel;

        protected override void Awake()
        {
            base.Awake();

            TaskManager.I.event_tasksCompleted += OnTasksCompleted;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// TaskManager raises the event on every check while all goals are met; the level ends on
        /// the first.
        /// </summary>
        private void OnTasksCompleted()
        {
            if (isLevelFinished)
                return;

            isLevelFinished = true;
            finishedLevel = Player.I.CurrentLevel;

            AppTimer.I.gameTimeScale = 0;
            TimerPanel.I.PauseTimer = true;
            GameGUIManager.I.gamePanel.SetActive(false);
            InfoPanelManager.I.HideInfoPanel();

            // The current level stays the finished one until the player goes on: SaveLevelData
            // records the stars under it, and saves.
            Player.I.MaxAvailableLevel = finishedLevel + 1;
            Player.I.SaveLevelData();

            EffectBase effect = EffectManager.I.CreateEffect(EffectType.kEffect_FinishLevel, transform.position);
            effect.OnFinishEffect += () => GameGUIManager.I.windowManager.ShowWnd(this);
        }

        protected override void OnStartShow()
        {
            textTitle.text = string.Format(LocalizationManager.GetLocalizedString("finish_txt_header"), finishedLevel);
            textTitle.Commit();

            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(i < Player.I.currStarsAmount);
            }

            List<AchievementType> earned = AchievementManager.I.earnedList;
            achievementsGroup.SetActive(earned.Count > 0);
            for (int i = 0; i < achievements.Length; i++)
            {
                if (i < earned.Count)
                {
                    achievements[i].Init(earned[i]);
                }
                achievements[i].gameObject.SetActive(i < earned.Count);
            }

            nextButton.SetActive(finishedLevel < Player.MAX_LEVEL);

            base.OnStartShow();
        }

        public void OnButtonNext_Click()
        {
            GoOn(true);
        }

        public void OnButtonMap_Click()
        {
            GoOn(false);
        }

        /// <summary>
        /// Opens the next level as the current one (after the last level it stays the last), then
        /// loads the comic due for it, which chooses the scene after it, or else the level or the
        /// map.
        /// </summary>
        private void GoOn(bool isNextLevel)
        {
            GameGUIManager.I.windowManager.HideWnd(this);
            Player.I.CurrentLevel = finishedLevel + 1;

            int comics = System.Array.IndexOf(comicsLevels, finishedLevel + 1);
            if (comics >= 0 && Player.I.comicsShowed[comics] == 0)
            {
                Player.I.comicsShowed[comics] = 1;
                Player.I.Save();
                Player.I.NextScene = "Comics" + (comics + 1).ToString("00");
                Application.LoadLevel("Loader");
                return;
            }

            Player.I.Save();
            if (isNextLevel)
            {
                GameGUIManager.I.MoveToGame(true);
            }
            else
            {
                GameGUIManager.I.MoveToMetaMap();
            }
        }
    }
}
