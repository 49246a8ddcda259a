/*
 * Runs a gremlin tutorial step through EnemyManager events. On enable it listens for gremlin
 * creation and destruction. The first created gremlin blocks the UI, shows the tip, moves the
 * arrow above that gremlin and calls Next. Every destroyed gremlin also calls Next. The creation
 * handler unsubscribes itself, and gremlinWasCreatedHandlerCalled tells OnDisable not to remove it
 * again.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class TutorialImplementation12 : TutorialImplementation
    {
        private bool gremlinWasCreatedHandlerCalled;

        [SerializeField]
        private Transform arrow;

        [SerializeField]
        private Transform tip;

        private int currentStepNum;

        private void OnEnable()
        {
            gremlinWasCreatedHandlerCalled = false;
            EnemyManager.I.gremlinWasCreated_event += GremlinWasCreated_handler;
            EnemyManager.I.gremlinWasDestroied_event += Next;
        }

        private void OnDisable()
        {
            // The Inited check keeps OnDisable from touching EnemyManager.I when that singleton is
            // not inited.
            if (!gremlinWasCreatedHandlerCalled && wqLocalSingletonBehaviour<EnemyManager>.Inited)
            {
                EnemyManager.I.gremlinWasCreated_event -= GremlinWasCreated_handler;
            }

            if (wqLocalSingletonBehaviour<EnemyManager>.Inited)
            {
                EnemyManager.I.gremlinWasDestroied_event -= Next;
            }
        }

        /// <summary>
        /// Overrides the base Launch and shows nothing itself: it hides the arrow and tip, unblocks
        /// the UI and resumes the timer. The visuals return when the first gremlin appears.
        /// </summary>
        public override void Launch()
        {
            arrow.gameObject.SetActive(false);
            GameGUIManager.I.UIBlockerSetActive(false);
           
            tip.gameObject.SetActive(false);

            // The timer is resumed only when a TimerPanel exists in the scene.
            TimerPanel timerPanel = FindObjectOfType<TimerPanel>();
            if (timerPanel)
            {
                timerPanel.PauseTimer = false;
            }
        }

        private void GremlinWasCreated_handler(Gremlin gremlin)
        {
            gremlinWasCreatedHandlerCalled = true;

            GameGUIManager.I.UIBlockerSetActive(true);

            EnemyManager.I.gremlinWasCreated_event -= GremlinWasCreated_handler;
            arrow.gameObject.SetActive(true);
            tip.gameObject.SetActive(true);
            arrow.parent = gremlin.transform;
            // The offset is local to the gremlin, so the arrow follows the gremlin as it moves.
            arrow.localPosition = new Vector3(0, 200, 90);

            Next();
        }

        private void OnTip_clicked(tk2dUIItem btn)
        {
            // Moves the arrow back under the tip so it no longer rides on the gremlin.
            arrow.parent = tip.transform;

            ObjButton_Clicked(btn);
            HideGremlinTutorial();
        }

        public void OnActionOKButton_Clicked(tk2dUIItem btn)
        {
            HideCurrent();
            GameGUIManager.I.UIBlockerSetActive(false);
        }

        public void HideGremlinTutorial()
        {          
            Next();
            arrow.gameObject.SetActive(false);
        }
    }
}
