/*
 * Bonus menu window that routes to the collector's music, sketch and guide panels and also handles
 * creating and deleting profiles. Each navigation button hides this window and asks the shared
 * window manager for another window by name. The guide path also disables the main-menu exit
 * button's collider. Deleting a profile goes through ConfirmPanel, with this class's handlers
 * stored in GUIPanelsParams as the yes and no callbacks.
 */
using UnityEngine;
using TimeManagerEngine;

namespace TimeManagerEngine
{
    public class BonusPanel : wqWindowCustomClip
    {
        private int complexityInt;

        public GameObject GuidePanel;
        protected override void OnStartShow()
        {
            base.OnStartShow();
            // Reads the selected profile's complexity each time the window opens.
            complexityInt = PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].complexity;
        }



        void UpdateButtons()
        {
          
        }

        public void OnButtonOk_Clicked()
        {
          
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
        }

        public void OnButtonCancel_Clicked()
        {

            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("SettingsPanel");
        }

        public void OnButtonMusic_Clicked()
        {
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("CollectorsMusicPanel");
        }

        public void OnButtonSketch_Clicked() {
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("CollectorsSketchPanel");
        }

        public void OnButtonGuide_Clicked() {
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
            // Disabling the exit collider keeps the quit button from reacting while the guide is
            // open.
            MainMenuManager.I.SetExitButtonActive(false);
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("CollectorsGuidePanel");
        }

        //Profiles
        public void OnButtonCreate_Clicked()
        {
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("NewPlayerPanel");
        }


        public void OnButtonDelete_Clicked()
        {
            // Deletion is refused when only one profile exists, so the last profile cannot be
            // removed from here.
            if (Player.Instance.Ids.Count == 1)
                return; 


            GUIPanelsParams.confirmTitle = LocalizationManager.GetLocalizedString("profiles_txt_header");
            // The selected id is passed as the first format argument to the localized confirmation
            // text.
            GUIPanelsParams.confirmBody = string.Format(LocalizationManager.GetLocalizedString("profiles_dlg_delete_confirm"), Player.Instance.SelectedId);
            GUIPanelsParams.OnConfirmYes = OnDeleteConfirm_Yes;
            GUIPanelsParams.OnConfirmNo = OnDeleteConfirm_No;

            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("ConfirmPanel");
        }

        public void OnDeleteConfirm_Yes()
        {
            // The window switches to PlayersPanel before the player is deleted.
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("PlayersPanel");
            Player.I.DeletePlayer();

            UpdateButtons();
        }

        public void OnDeleteConfirm_No()
        {
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("PlayersPanel");
        }
    }
}
