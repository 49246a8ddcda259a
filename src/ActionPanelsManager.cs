using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Tells the player why a clicked object cannot be worked on: the no-resources panel with the
    /// missing amounts, or a short message above the object when no path or no well can be used.
    /// Each stays for showTime seconds; a new one replaces the one on screen.
    /// </summary>
    public class ActionPanelsManager : wqLocalSingletonBehaviour<ActionPanelsManager>
    {
        public NoResourcesPanel noResourcesPanel;

        /// <summary>
        /// Text placed above the object for the no-way and no-well messages.
        /// </summary>
        public tk2dTextMesh messageText;

        /// <summary>
        /// World offset from the object, e.g. an object at y 240 puts the panel at y 340.
        /// </summary>
        public Vector3 panelOffset = new Vector3(0, 100, 0);

        public float showTime = 2.5f;

        private float noResourcesTimeLeft;
        private float messageTimeLeft;

        /// <summary>
        /// With isResourcesCost the amount is the action's cost and the panel shows what the player
        /// lacks of it; otherwise the amount already is the shortfall (the healthy workers still
        /// missing) and is shown as it is.
        /// </summary>
        public void ShowPanel_NotEnoughResources(BaseObject obj, ResourcesAmount amount, bool isResourcesCost = true)
        {
            HideMessage();

            int slot = 0;
            for (int i = 0; i < (int)ResourceType.Res_MaxIndex && slot < noResourcesPanel.icon.Length; i++)
            {
                int missing = isResourcesCost ? amount[i] - Player.I.ResourcesHave[i] : amount[i];
                if (missing > 0)
                {
                    noResourcesPanel.icon[slot].gameObject.SetActive(true);
                    noResourcesPanel.icon[slot].SetIcon((ResourceType)i);
                    noResourcesPanel.textValue[slot].gameObject.SetActive(true);
                    noResourcesPanel.textValue[slot].text = missing.ToString();
                    noResourcesPanel.textValue[slot].Commit();
                    slot++;
                }
            }

            for (int i = slot; i < noResourcesPanel.icon.Length; i++)
            {
                noResourcesPanel.icon[i].gameObject.SetActive(false);
                noResourcesPanel.textValue[i].gameObject.SetActive(false);
            }

            PlaceAbove(noResourcesPanel.transform, obj);
            noResourcesPanel.gameObject.SetActive(true);
            noResourcesTimeLeft = showTime;
        }

        public void ShowPanel_NoWay(BaseObject obj)
        {
            ShowMessage(obj, "game_msg_no_way");
        }

        public void ShowPanel_NoWell(BaseObject obj)
        {
            ShowMessage(obj, "game_msg_no_well");
        }

        private void ShowMessage(BaseObject obj, string key)
        {
            HideNoResources();

            messageText.text = LocalizationManager.GetLocalizedString(key);
            messageText.Commit();

            PlaceAbove(messageText.transform, obj);
            messageText.gameObject.SetActive(true);
            messageTimeLeft = showTime;
        }

        /// <summary>
        /// Follows the object in x and y and keeps the panel's own z, its display layer.
        /// </summary>
        private void PlaceAbove(Transform panel, BaseObject obj)
        {
            Vector3 pos = obj.transform.position + panelOffset;
            pos.z = panel.position.z;
            panel.position = pos;
        }

        private void HideNoResources()
        {
            noResourcesTimeLeft = 0;
            noResourcesPanel.gameObject.SetActive(false);
        }

        private void HideMessage()
        {
            messageTimeLeft = 0;
            messageText.gameObject.SetActive(false);
        }

        private void Update()
        {
            if (noResourcesTimeLeft > 0)
            {
                noResourcesTimeLeft -= Time.deltaTime;
                if (noResourcesTimeLeft <= 0)
                {
                    HideNoResources();
                }
            }

            if (messageTimeLeft > 0)
            {
                messageTimeLeft -= Time.deltaTime;
                if (messageTimeLeft <= 0)
                {
                    HideMessage();
                }
            }
        }
    }
}
