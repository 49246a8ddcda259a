using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Hint panel over a map object: a title, what the action needs and what it gives, each
    /// resource as an icon with its amount. Need amounts turn notEnoughColor while the player has
    /// less, and are recoloured on every resource change while the panel is shown.
    /// </summary>
    public class InfoPanel : MonoBehaviour
    {
        public tk2dTextMesh textTitle;
        public tk2dTextMesh textNeed;
        public tk2dTextMesh textGive;

        public GameObject needGroup;
        public GameObject giveGroup;

        /// <summary>
        /// One icon and value per resource kind; slots beyond the kinds shown are hidden.
        /// </summary>
        public GameIconView[] needIcons;
        public tk2dTextMesh[] needValues;

        public GameIconView[] giveIcons;
        public tk2dTextMesh[] giveValues;

        public Color enoughColor = Color.white;
        public Color notEnoughColor = new Color(1f, 0.3f, 0.3f, 1f);

        private ResourcesAmount need;

        private bool resourcesChangedEventHandlerAssigned;

        /// <summary>
        /// The labels are localization keys; an empty key leaves its text empty.
        /// </summary>
        public void Show(string titleLabel, string needLabel, string giveLabel, ResourcesAmount resNeed, ResourcesAmount resGive)
        {
            need = resNeed;

            SetText(textTitle, titleLabel);
            SetText(textNeed, needLabel);
            SetText(textGive, giveLabel);

            needGroup.SetActive(FillIcons(needIcons, needValues, resNeed) > 0);
            giveGroup.SetActive(FillIcons(giveIcons, giveValues, resGive) > 0);
            UpdateNeedColors(Player.I.ResourcesHave);

            gameObject.SetActive(true);

            if (!resourcesChangedEventHandlerAssigned)
            {
                Player.I.event_resourcesAmountChanged += UpdateNeedColors;
                resourcesChangedEventHandlerAssigned = true;
            }
        }

        public void Hide()
        {
            Unsubscribe();
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void Unsubscribe()
        {
            if (resourcesChangedEventHandlerAssigned)
            {
                Player.I.event_resourcesAmountChanged -= UpdateNeedColors;
                resourcesChangedEventHandlerAssigned = false;
            }
        }

        private static void SetText(tk2dTextMesh textMesh, string label)
        {
            textMesh.text = string.IsNullOrEmpty(label) ? string.Empty : LocalizationManager.GetLocalizedString(label);
            textMesh.Commit();
        }

        /// <summary>
        /// Puts each resource with a positive amount, in ResourceType order, into the next slot and
        /// hides the unused slots. Returns the number of kinds shown.
        /// </summary>
        private static int FillIcons(GameIconView[] icons, tk2dTextMesh[] values, ResourcesAmount amount)
        {
            int slot = 0;
            for (int i = 0; i < (int)ResourceType.Res_MaxIndex && slot < icons.Length; i++)
            {
                if (amount[i] > 0)
                {
                    icons[slot].gameObject.SetActive(true);
                    icons[slot].SetIcon((ResourceType)i);
                    values[slot].gameObject.SetActive(true);
                    values[slot].text = amount[i].ToString();
                    values[slot].Commit();
                    slot++;
                }
            }

            for (int i = slot; i < icons.Length; i++)
            {
                icons[i].gameObject.SetActive(false);
                values[i].gameObject.SetActive(false);
            }

            return slot;
        }

        private void UpdateNeedColors(ResourcesAmount have)
        {
            int slot = 0;
            for (int i = 0; i < (int)ResourceType.Res_MaxIndex && slot < needValues.Length; i++)
            {
                if (need[i] > 0)
                {
                    // Equal counts as enough.
                    needValues[slot].color = need[i] <= have[i] ? enoughColor : notEnoughColor;
                    needValues[slot].Commit();
                    slot++;
                }
            }
        }
    }
}
