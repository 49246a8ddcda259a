using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    /// <summary>
    /// Profiles window: one slot per profile (Player.MAX_IDS slots), the selected one marked. A click
    /// on a slot selects that profile and OK saves the choice. Creating and deleting are BonusPanel's
    /// OnButtonCreate_Clicked and OnButtonDelete_Clicked, which come back here through ChangeWndTo, so
    /// the slots are filled again on every show.
    /// </summary>
    public class PlayersPanel : wqWindowCustomClip
    {
        public tk2dUIItem[] playerButtons;
        public tk2dTextMesh[] playerNames;
        public GameObject[] selectedMarks;

        protected override void OnStartShow()
        {
            base.OnStartShow();
            UpdateButtons();
        }

        public void OnButtonPlayer_Clicked(tk2dUIItem item)
        {
            List<string> ids = new List<string>(Player.I.Ids);
            int index = System.Array.IndexOf(playerButtons, item);

            if (index >= 0 && index < ids.Count)
            {
                Player.I.SelectPlayer(ids[index]);
                UpdateButtons();
            }
        }

        public void OnButtonOk_Clicked()
        {
            Player.I.Save();
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
        }

        void UpdateButtons()
        {
            List<string> ids = new List<string>(Player.I.Ids);
            string selectedId = Player.I.SelectedId;

            for (int i = 0; i < playerButtons.Length; i++)
            {
                bool isUsed = i < ids.Count;
                playerButtons[i].gameObject.SetActive(isUsed);

                if (isUsed)
                {
                    playerNames[i].text = ids[i];
                    playerNames[i].Commit();
                    selectedMarks[i].SetActive(ids[i] == selectedId);
                }
            }
        }
    }
}
