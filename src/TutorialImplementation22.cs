/*
 * Waits for a ready FreezeTime boost, then shows the tutorial step through base.Launch. When that
 * boost is used, the step is hidden. The manager's call to Launch does not display the step; it
 * only unblocks the UI and resumes the timer. A destroyed gremlin advances the tutorial through
 * Next.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class TutorialImplementation22 : TutorialImplementation
    {
        private bool isUsedBonus = false;

        private void OnEnable()
        {
            EnemyManager.I.gremlinWasDestroied_event += Next;
        }

        private void OnDisable()
        {
            if (wqLocalSingletonBehaviour<EnemyManager>.Inited)
            {
                EnemyManager.I.gremlinWasDestroied_event -= Next;
            }
        }

        /// <summary>
        /// Shows nothing. It unblocks the UI and resumes the timer, if a TimerPanel is found,
        /// leaving the display to Update.
        /// </summary>
        public override void Launch()
        {
            GameGUIManager.I.UIBlockerSetActive(false);

            TimerPanel timerPanel = FindObjectOfType<TimerPanel>();
            if (timerPanel)
            {
                timerPanel.PauseTimer = false;
            }
        }

        public void OnActionOKButton_Clicked(tk2dUIItem btn)
        {
            HideCurrent();
            GameGUIManager.I.UIBlockerSetActive(false);
        }

        /// <summary>
        /// The first frame with a ready FreezeTime boost calls base.Launch and subscribes to
        /// boostUsed, once.
        /// </summary>
        private void Update()
        {
            // Update checks again only while isUsedBonus is false and curStepIndex equals -1.
            if (!isUsedBonus && (curStepIndex == -1))
            {
                foreach (var item in BoostsManager.I.boosts.Values)
                {
                    if ((item.type == BoostsManager.BoostType.FreezeTime) && (item.isReadyToUse))
                    {
                        base.Launch();
                        BoostsManager.I.event_boostUsed += Handleevent_boostUsed;
                    }
                }
            }

        }

        private void Handleevent_boostUsed(BoostsManager.BoostType boostType)
        {
            // Using a different boost type changes nothing here.
            if (boostType == BoostsManager.BoostType.FreezeTime)
            {
                isUsedBonus = true;
                HideCurrent();
                GameGUIManager.I.UIBlockerSetActive(false);
                // isUsedBonus, set above, blocks Update from re-adding this handler after it is
                // removed.
                BoostsManager.I.event_boostUsed -= Handleevent_boostUsed;
            }
        }
    }
}
