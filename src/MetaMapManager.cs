using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    /// <summary>
    /// Level map scene controller: shows a button for each unlocked level up to
    /// Player.MaxAvailableLevel with the stars earned on it, and leaves through the Loader scene to the
    /// chosen level, the main menu or the collection.
    /// </summary>
    public class MetaMapManager : wqLocalSingletonBehaviour<MetaMapManager>
    {
        [SerializeField]
        private tk2dSprite shadowScene;

        /// <summary>
        /// One button per level, in level order; the index is the level number less one.
        /// </summary>
        [SerializeField]
        private tk2dUIItem[] levelButtons;

        /// <summary>
        /// One star sprite per level (a child of its button), drawn as "stars_N" once the level has a
        /// result.
        /// </summary>
        [SerializeField]
        private tk2dSprite[] levelStars;

        [SerializeField]
        private tk2dSpriteCollectionData starsAtlas;

        public wqWindowManager windowManager;

        void Start()
        {
            UpdateButtons();
            StartCoroutine(FadeIn());

            AudioManager.I.PlayMusic(AudioClipId.music_main_menu);
        }

        public void OnButtonLevel_Clicked(tk2dUIItem item)
        {
            Player.I.CurrentLevel = System.Array.IndexOf(levelButtons, item) + 1;
            windowManager.HideAll();
            StartCoroutine(FadeOut("Game_temp"));
        }

        public void OpenSettingsPanel()
        {
            windowManager.ShowWnd("SettingsPanel");
        }

        public void MoveToMainMenu()
        {
            windowManager.HideAll();
            StartCoroutine(FadeOut("MainMenu"));
        }

        public void MoveToCollection()
        {
            windowManager.HideAll();
            StartCoroutine(FadeOut("Collection"));
        }

        /// <summary>
        /// A level stars value of -1 means the level was never finished, so no stars are drawn.
        /// </summary>
        void UpdateButtons()
        {
            for (int i = 0; i < levelButtons.Length; i++)
            {
                bool isAvailable = i + 1 <= Player.I.MaxAvailableLevel && Player.I.levelUnlock[i] >= 1;
                levelButtons[i].gameObject.SetActive(isAvailable);

                int stars = Player.I.levelStars[i];
                levelStars[i].gameObject.SetActive(stars >= 0);
                if (stars >= 0)
                {
                    levelStars[i].SetSprite(starsAtlas, "stars_" + stars);
                }
            }
        }

        IEnumerator FadeIn()
        {
            var col = new Color(0, 0, 0, 1);
            shadowScene.color = col;
            shadowScene.gameObject.SetActive(true);

            while (col.a > 0)
            {
                shadowScene.color = col;
                col.a = Mathf.Max(0, col.a - 1.5f * Time.deltaTime);
                yield return 0;
            }

            shadowScene.gameObject.SetActive(false);
        }

        IEnumerator FadeOut(string nextScene)
        {
            var col = new Color(0, 0, 0, 0);
            shadowScene.gameObject.SetActive(true);

            while (col.a < 1)
            {
                shadowScene.color = col;
                col.a = Mathf.Min(1, col.a + 2f * Time.deltaTime);
                yield return 0;
            }

            Player.I.NextScene = nextScene;
            Application.LoadLevel("Loader");
        }
    }
}
