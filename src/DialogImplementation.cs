/*
 * Shows a sequence of dialog pages one at a time, taken in order from this object's direct
 * children. Launch starts at the first page. Each Next hides the current page and shows the
 * following one, pausing the shared timer panel while a page is up and releasing it when a page is
 * hidden or the object is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class DialogImplementation : MonoBehaviour
    {
        protected int curDialogIndex;

        private List<GameObject> dialogs;

        private TimerPanel m_TimerPanel;

        protected virtual void Awake()
        {
            dialogs = new List<GameObject>();
            // Every direct child becomes a page, in hierarchy order, and starts hidden.
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(false);
                dialogs.Add(t.gameObject);
            }
        }

        private void Main()
        {
            // The timer panel is only found here; while it is null, the pause steps are skipped.
            m_TimerPanel = FindObjectOfType<TimerPanel>();
        }

        private void OnDisable()
        {
            if (m_TimerPanel)
            {
                m_TimerPanel.PauseTimer = false;
            }
        }

        public virtual void Launch()
        {
            // -1 means no page shown yet.
            curDialogIndex = -1;
            Next();
        }

        protected void HideCurrent()
        {
            // Index -1, or an index past the end, means no page is on screen.
            if ((curDialogIndex != -1) && (curDialogIndex < dialogs.Count))
            {
                dialogs[curDialogIndex].SetActive(false);
            }

            if (m_TimerPanel)
            {
                m_TimerPanel.PauseTimer = false;
            }
        }

        protected void Next()
        {
            // Once the index reaches the page count, further calls do nothing. Example with two
            // pages: from -1 the calls show page 0, then page 1, then the index becomes 2 and
            // nothing is shown.
            if (curDialogIndex < dialogs.Count)
            {
                NextStep();
            }
        }

        private void NextStep()
        {
            HideCurrent();

            curDialogIndex++;
            // A page is shown only while this object is active, but the index still advances when
            // it is not.
            if (gameObject.activeSelf && (dialogs.Count > curDialogIndex))
            {
                dialogs[curDialogIndex].SetActive(true);
                if (m_TimerPanel)
                {
                    m_TimerPanel.PauseTimer = true;
                }
            }
        }

        /// <summary>
        /// The button hides itself and then forwards the click to the tk2d UI items under the
        /// pointer, so the tap reaches the element behind it; an item is skipped only when it
        /// matches the one clicked just before it.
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

        /// <summary>
        /// Public twin of Next, with the same end-of-pages guard.
        /// </summary>
        public void NextS()
        {
            if (curDialogIndex < dialogs.Count)
            {
                NextStep();
            }
        }
    }
}
