/*
 * Closes the level-start message and starts play: game time scale goes back to 1, the gamestart
 * flags on this window and on the disease and breaking-building managers are set, and the timer
 * panel is unpaused. The OK click and OnStartHide run the same steps.
 */
using UnityEngine;


namespace TimeManagerEngine
{
    public class StartMessage : wqWindowCustomClip
    {
        private TimerPanel m_TimerPanel;

        public bool gamestart;
        public void OnButtonOk_Click()
        {
            GameGUIManager.Instance.windowManager.hideshadow = true;
            // While other windows remain in the manager's containers, the window is only hidden
            // through the manager, and the start-of-play steps below are skipped on this path.
            if (!GameGUIManager.I.windowManager.isContainersEmpty())
            {
                GameGUIManager.Instance.windowManager.HideWnd(this, true);
                return;
            }

            gameObject.SetActive(false);
            AppTimer.Instance.gameTimeScale = 1;
            gamestart = true;
            // FindObjectOfType results are used without a null check, so both managers must exist
            // in the scene.
            FindObjectOfType<DiseaseUnitManager>().gamestart = true;
            FindObjectOfType<BreakingBuildManager>().gamestart = true;
            m_TimerPanel = FindObjectOfType<TimerPanel>();
            // The timer panel is optional; Unity's object-to-bool check skips it when none is
            // found.
            if (m_TimerPanel)
            {
                m_TimerPanel.PauseTimer = false;
            }
        }
        protected override void OnStartHide()
        {
            base.OnStartHide();
            GameGUIManager.Instance.windowManager.hideshadow = true;
            AppTimer.Instance.gameTimeScale = 1;
            gamestart = true;
            FindObjectOfType<DiseaseUnitManager>().gamestart = true;
            FindObjectOfType<BreakingBuildManager>().gamestart = true;
            m_TimerPanel = FindObjectOfType<TimerPanel>();
            if (m_TimerPanel)
            {
                m_TimerPanel.PauseTimer = false;
            }
        }
    }
}
