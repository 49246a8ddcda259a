/*
 * Pages through SketchPanels one at a time, going back to the first page each time Show runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class CollectorsSketchPanel : wqWindow
    {
        public GameObject[] SketchPanels;
        public Button PrevButton;
        public Button NextButton;

        private int currentPanel;

        public override void Show()
        {
            base.Show();

            currentPanel = 0;

            UpdatePanels();
        }

        public void OnButtonExit_Clicked()
        {
            wqSingleWindowManager.Instance.wndManager.HideWnd(this);
        }

        public void OnButtonNext_Clicked()
        {
            currentPanel++;

            UpdatePanels();
        }
        public void OnButtonPrev_Clicked()
        {
            currentPanel--;

            UpdatePanels();
        }

        /// <summary>
        /// With three pages at index 2, Prev is shown and Next is hidden because 3 is not below 3.
        /// Hiding the buttons at the ends keeps currentPanel in range.
        /// </summary>
        private void UpdatePanels()
        {
            for (int i = 0; i < SketchPanels.Length; i++)
            {
                SketchPanels[i].SetActive(currentPanel == i);
            }

            PrevButton.gameObject.SetActive(currentPanel > 0);
            NextButton.gameObject.SetActive(currentPanel + 1 < SketchPanels.Length);
        }
    }
}
