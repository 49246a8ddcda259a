using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Each direct child of this object is one tutorial step; steps are shown one at a time in
    /// child order. While a step is shown the UI blocker is up, so only the step's own buttons take
    /// clicks. After the last step the tutorial hides itself and drops the blocker, and the level
    /// plays on.
    /// </summary>
    public class TutorialImplementation : MonoBehaviour
    {
        /// <summary>
        /// -1 before the first step, steps.Count once all are done.
        /// </summary>
        protected int curStepIndex;

        private List<GameObject> steps;

        protected virtual void Awake()
        {
            steps = new List<GameObject>();
            // Every child starts hidden, so nothing shows until Launch or Next.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(false);
                steps.Add(t.gameObject);
            }

            curStepIndex = -1;
        }

        /// <summary>
        /// Starts over and shows the first step.
        /// </summary>
        public virtual void Launch()
        {
            HideCurrent();
            curStepIndex = -1;
            Next();
        }

        /// <summary>
        /// Hides the current step and shows the next one; past the last step it ends the tutorial.
        /// Calls after the end do nothing.
        /// </summary>
        protected void Next()
        {
            if (curStepIndex >= steps.Count)
            {
                return;
            }

            HideCurrent();

            curStepIndex++;
            if (curStepIndex < steps.Count)
            {
                steps[curStepIndex].SetActive(true);
                GameGUIManager.I.UIBlockerSetActive(true);
            }
            else
            {
                GameGUIManager.I.UIBlockerSetActive(false);
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the step on screen, if any, and leaves the index where it is.
        /// </summary>
        protected void HideCurrent()
        {
            if ((curStepIndex >= 0) && (curStepIndex < steps.Count))
            {
                steps[curStepIndex].SetActive(false);
            }
        }

        /// <summary>
        /// Hides the clicked overlay, then clicks every tk2dUIItem under the pointer, so the click
        /// reaches the object the step points at.
        /// </summary>
        protected void ObjButton_Clicked(tk2dUIItem button)
        {
            button.gameObject.SetActive(false);

            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            tk2dUIItem itemToClick = null;
            foreach (var hit in Physics.RaycastAll(ray))
            {
                var i = hit.transform.GetComponent<tk2dUIItem>();
                if ((i != null) && (i != itemToClick))
                {
                    itemToClick = i;
                    i.SimulateClick();
                }
            }
        }
    }
}
