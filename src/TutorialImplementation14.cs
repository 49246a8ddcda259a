/*
 * Shows a WorkSpeed boost tutorial step once that boost becomes ready, and closes it when the
 * boost is used. Every gremlin destroyed also calls Next. The overridden Launch only unblocks the
 * UI and resumes the timer. Update does the showing, and isUsedBonus together with curStepIndex
 * keeps it from showing again.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class TutorialImplementation14 : TutorialImplementation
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
        /// Replaces the base Launch, so the step does not appear here. It appears only after Update
        /// calls base.Launch.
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
        /// The first frame with a ready WorkSpeed boost shows the step (base.Launch) and
        /// subscribes to boostUsed, once.
        /// </summary>
        private void Update()
        {
            // The check runs every frame, but only while the boost has not been used and
            // curStepIndex is -1.
            if (!isUsedBonus && (curStepIndex == -1))
            {
                foreach (var item in BoostsManager.I.boosts.Values)
                {
                    if ((item.type == BoostsManager.BoostType.WorkSpeed) && (item.isReadyToUse))
                    {
                        base.Launch();
                        BoostsManager.I.event_boostUsed += Handleevent_boostUsed;
                    }
                }
            }
           
        }

        private void Handleevent_boostUsed(BoostsManager.BoostType boostType)
        {
            // Boosts of any other type are ignored and leave the subscription in place.
            if (boostType == BoostsManager.BoostType.WorkSpeed)
            {
                isUsedBonus = true;
                HideCurrent();
                GameGUIManager.I.UIBlockerSetActive(false);
                // isUsedBonus is set before this unsubscribe, so Update cannot subscribe the
                // handler again.
                BoostsManager.I.event_boostUsed -= Handleevent_boostUsed;
            }
        }
    }
}
