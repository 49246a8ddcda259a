/*
 * Shows an upgrade marker on a building when the game logic reports upgrade as its available
 * action, checked once at Start. While the marker is shown, its sprite shows whether current
 * resources allow the upgrade and is refreshed on each resource-change event.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class UpgradeableBuilding : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite upgradeableIcon;

        private BaseBuilding curBuilding;

        private void Start()
        {
            curBuilding = GetComponent<BaseBuilding>();
            // Without a BaseBuilding nothing is set up and the icon's state is left unchanged.
            if (curBuilding == null)
            {
                return;
            }
            var available = GameLogicManager.I.GetAvailableAction(curBuilding, true);
            if (available != ActionType.Act_Obj_Upgrade)
            {
                upgradeableIcon.gameObject.SetActive(false);
            }
            else
            {
                upgradeableIcon.gameObject.SetActive(true);
                // Only upgradeable buildings subscribe, and the immediate call makes the sprite
                // match before the first change event.
                Player.I.event_resourcesAmountChanged += UpdateIcon;
                UpdateIcon(Player.I.ResourcesHave);
            }
        }

        private void UpdateIcon(ResourcesAmount amount)
        {
            // A House whose worker is diseased keeps its current sprite.
            if (!GetComponent<House>() || (!GetComponent<House>().workerDiseased))
            {
                upgradeableIcon.SetSprite(GameLogicManager.I.CheckIfActionCanBeDone(ActionType.Act_Obj_Upgrade, curBuilding)
                ? "building_enough_resources_to_upgrade"
                : "building_not_enough_resources_to_upgrade");
            }
        }

        void OnDestroy()
        {
            // The unsubscribe is skipped when the player instance is already gone during teardown.
            if (Player.I != null)
            {
                Player.I.event_resourcesAmountChanged -= UpdateIcon;
            }
        }
    }
}
