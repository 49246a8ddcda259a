/*
 * Runs a market building whose trade, decoded in Init from additionalInfo_1 and additionalInfo_2,
 * is shown as two icon-and-amount pairs. Init also gives each light a random on or off state and
 * starts a self-rescheduling toggle for it. ShowInfoPanel colours each amount by whether the
 * player holds enough of that resource, then shows the panel and pulls it down below the top GUI
 * line when needed.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;


    public class Hall : BaseBuilding
    {
        /// <summary>
        /// Bounds of the random delay between light toggles.
        /// </summary>
        private const float MinTimeToToggleLight = 5;
        private const float MaxTimeToToggleLight = 15;

        public tk2dTextMesh lbl_title;

        public GameIconView icon_from;
        public tk2dTextMesh lbl_from;

        public GameIconView icon_to;
        public tk2dTextMesh lbl_to;

        public ResourcesAmount res_from;
        public ResourcesAmount res_to;

        public ResourceType type_from;
        public ResourceType type_to;


        public GameObject tradePanel;
        public Color enoughColor;
        public Color notEnoughColor;

        public List<GameObject> lights;
        public Transform TopPanelLine;
        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            // Each light starts on or off with equal chance.
            this.lights.ForEach(a => ToggleLight(a, UnityEngine.Random.value < 0.5f));

            // Example: additionalInfo_1 = 2050 gives type 2 and amount 50. The "to" side decodes
            // the same way.
            this.type_from = (ResourceType)(additionalInfo_1 / 1000);
            int from_value = this.additionalInfo_1 % 1000;

            this.type_to = (ResourceType)(additionalInfo_2 / 1000);
            int to_value = this.additionalInfo_2 % 1000;
            
            // upper lbl_title
            this.lbl_title.text = LocalizationManager.GetLocalizedString("game_hnt_market");
            this.lbl_title.Commit();

            // from
            icon_from.SetIcon(this.type_from);
            this.lbl_from.text = from_value.ToString();
            this.lbl_from.Commit();
            this.res_from = new ResourcesAmount();
            this.res_from[this.type_from] = from_value;

            // to
            icon_to.SetIcon(this.type_to);
            this.lbl_to.text = to_value.ToString();
            this.lbl_to.Commit();
            this.res_to = new ResourcesAmount();
            this.res_to[this.type_to] = to_value;
        }

        /// <summary>
        /// Flips the light, then schedules the opposite flip after a random delay, so each non-null
        /// light keeps toggling.
        /// </summary>
        private void ToggleLight(GameObject light, bool isEnabled)
        {
            if(light == null) return;
            light.SetActive(isEnabled);
            Schedule.Action(() =>ToggleLight(light, !isEnabled), UnityEngine.Random.Range(MinTimeToToggleLight, MaxTimeToToggleLight), true);
        }

        public void ShowInfoPanel()
        {
            
            //One thing needs to be done because of a mistake when creating the project +++
            this.TopPanelLine = GameObject.Find("tk2dCameraGUI").transform.GetChild(0).GetChild(0).GetChild(0).GetChild(7).transform;
            
            // Both labels are checked against the player's current stock, the "to" side as well as
            // the "from" side.
            if (Player.I.ResourcesHave[this.type_from] >= this.res_from[this.type_from])
            {
                this.lbl_from.color = this.enoughColor;
            }
            else
            {
                this.lbl_from.color = this.notEnoughColor;
            }

            if (Player.I.ResourcesHave[this.type_to] >= this.res_to[this.type_to])
            {
                this.lbl_to.color = this.enoughColor;
            }
            else
            {
                this.lbl_to.color = this.notEnoughColor;
            }

            tradePanel.SetActive(true);
            if(tradePanel.transform.position.y+150> TopPanelLine.position.y)
            {
                tradePanel.transform.position = new Vector3(tradePanel.transform.position.x, TopPanelLine.position.y - 150);

            }
        }

        public void HideInfoPanel()
        {
            tradePanel.SetActive(false);
        }
    }
}
