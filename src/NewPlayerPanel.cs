using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Asks for the name of a new profile. OK adds and selects it (Player.AddPlayer saves); Cancel goes
    /// back to the profiles window and is offered only when a profile already exists, because the
    /// game cannot be played without one.
    /// </summary>
    public class NewPlayerPanel : wqWindowCustomClip
    {
        public tk2dUITextInput nameInput;
        public GameObject cancelButton;

        protected override void OnStartShow()
        {
            base.OnStartShow();
            nameInput.Text = string.Empty;
            cancelButton.SetActive(Player.I.Ids.Count > 0);
        }

        /// <summary>
        /// An empty name, a name already taken, or a profile past Player.MAX_IDS is not added and the
        /// window stays open.
        /// </summary>
        public void OnButtonOk_Clicked()
        {
            string playerName = nameInput.Text.Trim();
            if (playerName.Length == 0 || Player.I.Ids.Contains(playerName) || Player.I.Ids.Count >= Player.MAX_IDS)
            {
                return;
            }

            Player.I.AddPlayer(playerName);
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
        }

        public void OnButtonCancel_Clicked()
        {
            wqSingleWindowManager.Instance.wndManager.ChangeWndTo("PlayersPanel");
        }
    }
}
