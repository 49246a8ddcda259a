/*
 * Waits for a hall to finish its work before advancing the tutorial. Clicking the hall button
 * raycasts from the button to find the Hall behind it and subscribes to that hall's work-finished
 * event. The handler then unsubscribes and calls Next. workFinishedEventAssociated records whether
 * the subscription is live, so OnDisable and the handler each remove it once.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class TutorialImplementation10 : TutorialImplementation
    {
        private Hall cachedHall;

        private bool workFinishedEventAssociated;

        private void Start()
        {
            workFinishedEventAssociated = false;
        }

        private void OnDisable()
        {
            if ((cachedHall != null) && workFinishedEventAssociated)
            {
                workFinishedEventAssociated = false;
                cachedHall.workFinished_event -= WorkFinished_handler;
            }
        }
        
        private void OnHallBtn_clicked(tk2dUIItem btn)
        {
            // Casts forward from the button for up to 1000 units. Each hit overwrites cachedHall,
            // so it ends as the first hit that carries a Hall.
            RaycastHit[] hits = Physics.RaycastAll(btn.transform.position, btn.transform.forward, 1000);
            for (int i = 0; i < hits.Length; i++)
            {
                cachedHall = hits[i].collider.GetComponent<Hall>();
                if (cachedHall != null)
                {

                    break;
                }
            }

            ObjButton_Clicked(btn);
            HideCurrent();
            // The flag is set together with the subscription so OnDisable can tell whether there
            // is a handler to remove.
            workFinishedEventAssociated = true;
            cachedHall.workFinished_event += WorkFinished_handler;

            GameGUIManager.I.UIBlockerSetActive(false);
        }

        private void WorkFinished_handler() {
            workFinishedEventAssociated = false;
            cachedHall.workFinished_event -= WorkFinished_handler;

            Next();
        }
    }
}
