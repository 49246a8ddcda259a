/*
 * Main menu controller that fades the scene in, opens menu windows by name through windowManager,
 * and fades out before loading the Loader scene. On Android and iOS it hides the exit, welcome and
 * profile controls. If no profile is selected, it creates one automatically on those platforms and
 * shows NewPlayerPanel elsewhere. Leaving for the map sets CurrentLevel to the highest available
 * level and picks NextScene, showing each of two comics once and saving a flag so neither repeats.
 */
using UnityEngine;
using System.Collections;
using TimeManagerEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class MainMenuManager : wqLocalSingletonBehaviour<MainMenuManager>
    {
    
        [SerializeField]
        private Animation bottomPanelAnim;
        [SerializeField]
        private tk2dSprite shadowScene;
        [SerializeField]
        private GameObject exitButton;
        [SerializeField]
        private GameObject trophyButton;
        [SerializeField]
        private GameObject welcomeLabel;
        [SerializeField]
        private GameObject profilesButton;
        [SerializeField]
        private GameObject bonusButton;
        [SerializeField]
        private GameObject gameNameText;
        [SerializeField]
        private GameObject otherGamesButton;
        /// <summary>
        /// While this panel is active, MoveToMap does nothing.
        /// </summary>
        [SerializeField]
        private GameObject SkecthPanel;

        /// <summary>
        /// While this panel is active, OnButtonQuit_Click does nothing.
        /// </summary>
        [SerializeField]
        private GameObject CollectorsGuidePanel;
  
        public wqWindowManager windowManager;

        void Start()
        {
            otherGamesButton.gameObject.SetActive(false);
            bonusButton.gameObject.SetActive(true);
            if (Application.platform ==RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                exitButton.SetActive(false);
                welcomeLabel.SetActive(false);
                profilesButton.SetActive(false);
            }
            StartCoroutine(FadeIn());

            AudioManager.I.PlayMusic(AudioClipId.music_main_menu);

            if (!ProjectSettings.I.isTrophiesEnabled)
            {
                trophyButton.SetActive(false);
            }

            // gameNameText is optional; when it is unassigned this step is skipped.
            if (gameNameText)
            {
                gameNameText.SetActive(ProjectSettings.I.showLocalizedGameName);
            }

        }

        public void OpenPlayerPanel()
        {
            windowManager.ShowWnd("PlayersPanel");
        }

        public void OpenAchievementsPanel()
        {
            windowManager.ShowWnd("AchievementsPanel");
        }

        public void OpenSettingsPanel()
        {
            windowManager.ShowWnd("SettingsPanel");
        }

        public void OpenBonusPanel()
        {
            windowManager.ShowWnd("BonusPanel");
        }

        public void OpenOtherGames()
        {
            
        }

        public void MoveToMap()
        {
            if(!SkecthPanel.active) {
                Player.I.CurrentLevel = Player.I.MaxAvailableLevel;
                windowManager.HideAll();
                StartCoroutine(FadeOut(0));
            }
        }

        public void OnButtonQuit_Click()
        {
            if(!CollectorsGuidePanel.active) {
                GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("title_txt_exit_header");
                GUIPanelsParams.confirmBody = LocalizationManager.GetLocalizedString("title_dlg_exit_confirm");
                GUIPanelsParams.OnConfirmYes = OnQuitConfirmYes_Clicked;
                GUIPanelsParams.OnConfirmNo = OnQuitConfirmNo_Clicked;

                windowManager.ChangeWndTo("ConfirmPanel");
            }
        }

        public void SetExitButtonActive(bool active) {
            // Only the collider is toggled, so the button stays visible but cannot be clicked.
            exitButton.GetComponent<BoxCollider>().enabled = active;
        }

        void OnQuitConfirmYes_Clicked()
        {
            windowManager.HideWnd("ConfirmPanel");
            // Saves before quitting so progress is written out.
            Player.Instance.Save();
            Application.Quit();
        }

        void OnQuitConfirmNo_Clicked()
        {
            windowManager.HideWnd("ConfirmPanel");
        }


        IEnumerator FadeIn()
        {
            var col = new Color(0, 0, 0, 1);
            shadowScene.color = col;
            shadowScene.gameObject.SetActive(true);
            bottomPanelAnim.Play("bottom_panel_show");

            while (col.a > 0)
            {
                shadowScene.color = col;
                // Alpha falls by 1.5 per second, about 0.025 per frame at 60 fps, so it reaches 0
                // in roughly 0.67 s. Mathf.Max keeps it from going negative and ends the loop.
                col.a = Mathf.Max(0, col.a - 1.5f * Time.deltaTime);
                yield return 0;
            }

            shadowScene.gameObject.SetActive(false);

            // The profile check runs only after the fade has finished.
            if (string.IsNullOrEmpty(Player.Instance.SelectedId))
            {
                // Automatically create Player on mobile platforms
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    Player.I.AddPlayer("Player");
                }
                else
                {
                    windowManager.ShowWnd("NewPlayerPanel");
                }
            }
           
        }

        IEnumerator FadeOut(int mode)
        {
            var col = new Color(0, 0, 0, 0);
            shadowScene.gameObject.SetActive(true);
            bottomPanelAnim.Play("bottom_panel_hide");

            while (col.a < 1)
            {
                shadowScene.color = col;
                // Alpha rises by 2 per second, giving about half a second to full black; Mathf.Min
                // caps it at 1 so the loop ends.
                col.a = Mathf.Min(1, col.a + 2f * Time.deltaTime);
                yield return 0;
            }

            // Comics01 is chosen when level 1 is the highest available, and Comics06 when level 50
            // is. Setting and saving the matching comicsShowed flag makes each comic show once;
            // otherwise MetaMap is chosen.
            if (Player.I.MaxAvailableLevel == 1 && Player.I.comicsShowed[0] == 0)
            {
                Player.I.NextScene = "Comics01";
                Player.I.comicsShowed[0] = 1;
                Player.I.Save();
            }
            else if (Player.I.MaxAvailableLevel == 50 && Player.I.comicsShowed[5] == 0)
            {
                Player.I.NextScene = "Comics06";
                Player.I.comicsShowed[5] = 1;
                Player.I.Save();
            }
            else
            {
                Player.I.NextScene = "MetaMap";
            }

            // NextScene has been set on every branch above before Loader is loaded.
            Application.LoadLevel("Loader");
        }
    }

}
