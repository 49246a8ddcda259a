using System.Collections;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// The level scene's GUI controller: its window manager, the HUD, the blocker that keeps the
    /// screen from taking clicks, and the moves to other scenes.
    /// </summary>
    public class GameGUIManager : wqLocalSingletonBehaviour<GameGUIManager>
    {
        public wqWindowManager windowManager;

        /// <summary>
        /// The level HUD (timer, goals, resources, boosts, pause button), shown by ShowGamePanel.
        /// </summary>
        public GameObject gamePanel;

        /// <summary>
        /// A full-screen object with a collider, placed in front of the level and behind the
        /// tutorial and dialog buttons, so while it is active only those buttons take clicks.
        /// </summary>
        public GameObject uiBlocker;

        /// <summary>
        /// Black sprite over the whole screen used for the fade before a scene change.
        /// </summary>
        [SerializeField]
        private tk2dSprite shadowScene;

        public bool IsBlockUI
        {
            get { return uiBlocker.activeSelf; }
        }

        public void UIBlockerSetActive(bool isActive)
        {
            uiBlocker.SetActive(isActive);
        }

        /// <summary>
        /// Shows the HUD and sets game time running. The change of the time scale to 1 is what
        /// launches the level's dialog and tutorial, so the scale must still be 0 here, as the level
        /// loading left it.
        /// </summary>
        public void ShowGamePanel()
        {
            gamePanel.SetActive(true);

            AppTimer.I.gameTimeScale = 1f;
        }

        /// <summary>
        /// Loads the level scene again for Player.CurrentLevel; with isAnimated the screen fades to
        /// black first.
        /// </summary>
        public void MoveToGame(bool isAnimated)
        {
            MoveToScene("Game_temp", isAnimated);
        }

        public void MoveToMetaMap()
        {
            MoveToScene("MetaMap", true);
        }

        public void MoveToMainMenu()
        {
            MoveToScene("MainMenu", true);
        }

        private void MoveToScene(string sceneName, bool isAnimated)
        {
            if (isAnimated)
            {
                StartCoroutine(FadeOut(sceneName));
            }
            else
            {
                LoadScene(sceneName);
            }
        }

        /// <summary>
        /// Fades to black at 2 alpha per second (about 0.5 s), then changes the scene.
        /// </summary>
        private IEnumerator FadeOut(string sceneName)
        {
            Color col = new Color(0, 0, 0, 0);
            shadowScene.gameObject.SetActive(true);
            while (col.a < 1)
            {
                shadowScene.color = col;
                col.a = Mathf.Min(1, col.a + (2 * Time.deltaTime));
                yield return 0;
            }

            LoadScene(sceneName);
        }

        /// <summary>
        /// Scenes are always entered through the Loader scene, which opens Player.NextScene.
        /// </summary>
        private void LoadScene(string sceneName)
        {
            Player.I.NextScene = sceneName;
            Application.LoadLevel("Loader");
        }
    }
}
