using System;
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class WorkPanel : MonoBehaviour
    {

        [SerializeField]
        private tk2dTextMesh timerLabel;

        [SerializeField]
        private Image imageFill;
        public void UpdateTimer(TimeSpan t)
        {
            Debug.Log(" " + t.Minutes + " " + t.Seconds);
            //I added one second to the time shown because of a race condition where GUITimer and AppTimer are updated by different parts of the game engine, making them not synchronized.
            //If you decide to revert this hot fix, you have to manage this issue.
            t += TimeSpan.FromSeconds(1);
            timerLabel.text = String.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
        }

        public void UpdateFill(float fullTimeSec, float elapsedTimeSec)
        {
            if (elapsedTimeSec > 0f)
            {
                // No guard for fullTimeSec of zero; fillAmount is the done fraction, for example
                // 30 of 120 s gives 0.25.
                imageFill.fillAmount = elapsedTimeSec / fullTimeSec;
            }
            else
            {
                imageFill.fillAmount = 0f;
            }
        }


    }
}
