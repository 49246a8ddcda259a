/*
 * A popup that lists the resources an entry needs and the one resource it gives, each with an icon
 * and an amount. Needed amounts are colored by whether the player has enough. Show stores its
 * arguments, fills both groups and hides an empty one. It then moves the title and groups
 * vertically to suit what is visible and subscribes UpdatePanel to the player's resources-changed
 * event once. UpdatePanel replays Show with the stored arguments, so the colors follow the
 * player's stock. Hide and OnDestroy remove the subscription.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class CollectionPanelDescritpion : MonoBehaviour
    {
        public tk2dTextMesh textTitle;
        public tk2dTextMesh textNeed;
        public tk2dTextMesh textGive;

        public GameObject needGroup;
        public GameObject giveGroup;

        public GameIconView[] needIcons;
        public tk2dTextMesh[] needValues;

        public GameIconView giveIcons;
        public tk2dTextMesh giveValues;

        public Color enoughColor;
        public Color notEnoughColor;

        /// <summary>
        /// counter is used as a found flag for a give resource, and i is the loop index shared by
        /// all of Show's loops.
        /// </summary>
        private int counter;
        private int i;

        private string titleLabel;
        private string needLabel;
        private string giveLabel;
        /// <summary>
        /// Kept so UpdatePanel can rebuild the panel from the same data when resources change.
        /// </summary>
        private ResourcesAmount need;
        private ResourcesAmount give;

        Vector3 textPos = Vector3.zero;

        /// <summary>
        /// Resource indices shown as needs, with people types moved to the front. It is cleared and
        /// rebuilt on every Show.
        /// </summary>
        List<int> resIndexes = new List<int>();

        /// <summary>
        /// Guards the subscription, so repeated Show calls, including the ones UpdatePanel makes,
        /// add the handler only once.
        /// </summary>
        bool resourcesChangedEventHandlerAssigned;
		public Transform TopPanelLine;

        public void Show(string titleLabel, string needLabel, string giveLabel, ResourcesAmount need, ResourcesAmount give)
        {
            this.titleLabel = titleLabel;
            this.needLabel = needLabel;
            this.giveLabel = giveLabel;
            this.need = need;
            this.give = give;

            textTitle.text = LocalizationManager.GetLocalizedString(titleLabel);
            textTitle.Commit();

            textNeed.text = LocalizationManager.GetLocalizedString(needLabel);
            textNeed.Commit();

            textGive.text = LocalizationManager.GetLocalizedString(giveLabel);
            textGive.Commit();

            counter = 0;

            // Stops at the lowest-index resource type with an amount above zero. Only one give
            // resource is shown, even when several are set.
            for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
            {
                if (give[i] > 0)
                {
                    counter++;

                    giveIcons.SetIcon((ResourceType)i);
                    giveValues.text = give[i].ToString();
                    giveValues.Commit();
                    break;
                }
            }

            if (counter == 0)
            {
                giveGroup.SetActive(false);
            }
            else
            {
                giveGroup.SetActive(true);
            }

            resIndexes.Clear();

            for (i = 0; i < (int)ResourceType.Res_MaxIndex; i++)
            {
                if (need[i] > 0)
                {
                    // Inserting at 0 puts people first but reverses their order among themselves.
                    // Two people types met in index order end up in reverse order ahead of the
                    // other resources.
                    if (i == (int)ResourceType.Res_Worker ||
                        i == (int)ResourceType.Res_Fireman ||
                        i == (int)ResourceType.Res_Wizard)
                    {
                        // люди всегда первые
                        resIndexes.Insert(0, i);
                    }
                    else
                        resIndexes.Add(i);
                }
            }

            // needIcons and needValues must each have at least as many entries as there are needed
            // resource types.
            if (resIndexes.Count > 0)
            {
                for (i = 0; i < resIndexes.Count; i++)
                {
                    needIcons[i].SetIcon((ResourceType)resIndexes[i]);
                    needValues[i].text = need[resIndexes[i]].ToString();
                    needValues[i].Commit();

                    // An equal amount counts as enough: need 3 with 3 on hand gets enoughColor.
                    if (need[resIndexes[i]] <= Player.I.ResourcesHave[resIndexes[i]])
                        needValues[i].color = enoughColor;
                    else
                        needValues[i].color = notEnoughColor;
                }

                needGroup.SetActive(true);
            }
            else
            {
                needGroup.SetActive(false);
            }

            // Вертикальное выравнивание групп, если что одна группа не видима

            if (!needGroup.activeSelf && !giveGroup.activeSelf)
            {
                // Local y values per layout: with no group visible, the title sits at 6. With one
                // group, the title sits at 28 and that group at -16. With both, the title sits at
                // 51, need at 6 and give at -38.
                textPos = textTitle.transform.localPosition;
                textPos.y = 6f;
                textTitle.transform.localPosition = textPos;
            }
            else if (needGroup.activeSelf && !giveGroup.activeSelf)
            {
                textPos = textTitle.transform.localPosition;
                textPos.y = 28f;
                textTitle.transform.localPosition = textPos;

                textPos = needGroup.transform.localPosition;
                textPos.y = -16f;
                needGroup.transform.localPosition = textPos;
            }
            else if (!needGroup.activeSelf && giveGroup.activeSelf)
            {
                textPos = textTitle.transform.localPosition;
                textPos.y = 28f;
                textTitle.transform.localPosition = textPos;

                textPos = giveGroup.transform.localPosition;
                textPos.y = -16f;
                giveGroup.transform.localPosition = textPos;
            }
            else
            {
                textPos = textTitle.transform.localPosition;
                textPos.y = 51f;
                textTitle.transform.localPosition = textPos;

                textPos = needGroup.transform.localPosition;
                textPos.y = 6f;
                needGroup.transform.localPosition = textPos;

                textPos = giveGroup.transform.localPosition;
                textPos.y = -38f;
                giveGroup.transform.localPosition = textPos;
            }

            // The activeSelf checks above read each group's own flag, so the layout works while
            // the panel itself is still inactive.
            gameObject.SetActive(true);

            if (!resourcesChangedEventHandlerAssigned)
            {
                Player.I.event_resourcesAmountChanged += UpdatePanel;
                resourcesChangedEventHandlerAssigned = true;
            }
			// Keeps the parent at least 150 units below TopPanelLine. For example, a parent at y
			// 900 with the line at y 1000 moves to y 850. It keeps its x, and its z becomes 0
			// because only two coordinates are passed.
			if(transform.parent.transform.position.y + 150 > TopPanelLine.position.y) {
				transform.parent.transform.position = new Vector3(transform.parent.transform.position.x, TopPanelLine.position.y - 150); 
			}
        }

        public void Hide()
        {
            if (resourcesChangedEventHandlerAssigned)
            {
                Player.I.event_resourcesAmountChanged -= UpdatePanel;
                resourcesChangedEventHandlerAssigned = false;
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// A panel destroyed while shown (the scene unloads) leaves the player's event too.
        /// </summary>
        void OnDestroy()
        {
            if (resourcesChangedEventHandlerAssigned)
            {
                Player.I.event_resourcesAmountChanged -= UpdatePanel;
            }
        }

        /// <summary>
        /// The parameter is ignored; it exists only to match the event's signature.
        /// </summary>
        private void UpdatePanel(ResourcesAmount ra = null)
        {
            Show(titleLabel, needLabel, giveLabel, need, give);
        }

        /// <summary>
        /// Maps resource types to sprite names; any type not listed gets the same name as
        /// Res_Wizard.
        /// </summary>
        private string GetIconName(ResourceType resourceType)
        {
            switch (resourceType)
            {
            case ResourceType.Res_Food: return "resurses_food_1";
            case ResourceType.Res_Wood: return "resurses_wood_1";
            case ResourceType.Res_Stone: return "resurses_stone_1";
            case ResourceType.Res_Gem: return "resurses_coal_1";
            case ResourceType.Res_Worker: return "ico_head_builder";
            case ResourceType.Res_Fireman: return "ico_head_agent";
            case ResourceType.Res_Wizard: return "ico_head_engener";
            case ResourceType.Res_Humorist: return "ico_head_robot";
            default: return "ico_head_engener";
            }
        }
    }
}
