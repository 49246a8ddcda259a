/*
 * A tutorial step tied to the FreezeTime boost. Update waits until that boost is ready, then calls
 * base.Launch to show the step. When a FreezeTime boost is used, the step is hidden and the UI is
 * unblocked. Each destroyed gremlin calls Next. The overridden Launch only unblocks the UI and
 * resumes the timer.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class TutorialImplementation19 : TutorialImplementation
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
        /// Skips the base Launch, so nothing is shown when the manager launches this step. The step
        /// is shown from Update instead.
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
        /// The first frame with a ready FreezeTime boost launches and subscribes to boostUsed, once.
        /// </summary>
        private void Update()
        {
            // Both conditions must hold: the boost is still unused and curStepIndex is still -1.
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
            // Only FreezeTime use ends the step. Other boost types keep the handler subscribed.
            if (boostType == BoostsManager.BoostType.FreezeTime)
            {
                isUsedBonus = true;
                HideCurrent();
                GameGUIManager.I.UIBlockerSetActive(false);
                // This unsubscribe pairs with the subscription made in Update. Setting isUsedBonus
                // first stops Update from repeating that subscription.
                BoostsManager.I.event_boostUsed -= Handleevent_boostUsed;
            }
        }

    }
}
