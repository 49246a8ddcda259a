/*
 * Advances a tutorial about broken buildings and restored objects. Update turns the UI blocker off
 * every frame. It calls Next once, when BreakingBuildManager reports its first break as both
 * broken and completed. Each mill created through GameLogicManager also calls Next. The button
 * handlers either hide the current step or advance it. The subscriptions made in Awake are removed
 * in OnDestroy.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class TutorialImplementation26 : TutorialImplementation
    {
        private bool isHumoristHouseRestored;

        private bool isSawmillRestored;

        private bool isWizardHouseRestored;

        private bool isShowHumoristTutorial;

        private bool isShowSleepyheadTutorial;

        private SphereCollider sleepyheadCollider;
        private GameObject food;
		public bool stage6 = false;
        public bool stage8 = false;
        private bool firstStep = true;
        /// <summary>
        /// Stays true until the first-break Next fires, so that Next happens only once.
        /// </summary>
        public bool stage1 = true;


        /// <summary>
        /// Subscriptions are made in Awake and removed in OnDestroy, the object-created one only
        /// while GameLogicManager is still inited.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            GameLogicManager.I.event_afterObjectCreated += HandleRestoreObject;
            Player.I.event_resourcesAmountChanged += OnResourcesAmountChangedHandler;
            GameGUIManager.I.UIBlockerSetActive(false);

        }

        void Update()
        {
            // Because this runs every frame, any UI blocking turned on by a step lasts no longer
            // than the next frame.
            GameGUIManager.I.UIBlockerSetActive(false);

            // Looks up BreakingBuildManager on every frame, once or twice per frame.
            if (FindObjectOfType<BreakingBuildManager>().firstbroken)
            {
                if (stage1 && FindObjectOfType<BreakingBuildManager>().firstbrokenСomplete)
                {
                    Next();
                    stage1 = false;
                }
            }
        }

        public void OnTutorialButton_ClickedFromBeehive(tk2dUIItem btn)
        {
            HideCurrent();
            ObjButton_Clicked(btn);
            GameGUIManager.I.UIBlockerSetActive(false);
        }

        public void OnTutorialButton_ClickedFromHumoristHouse(tk2dUIItem btn)
        {
            HideCurrent();
            ObjButton_Clicked(btn);
            GameGUIManager.I.UIBlockerSetActive(false);
        }

        public void OnTutorialButton_ClickedFromHumoristHouse2(tk2dUIItem btn)
        {
            HideCurrent();
            GameGUIManager.I.UIBlockerSetActive(false);
        }

        /// <summary>
        /// Unlike the other button handlers, this one advances with Next instead of hiding the
        /// current step.
        /// </summary>
        public void OnTutorialButton_ClickedFromSawmill(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);
            Next();
        }

        public void OnTutorialButton_ClickedSleepyhead(tk2dUIItem btn)
        {
            sleepyheadCollider.enabled = true;
            Next();
        }

        private void Stage5Button()
        {
            Next();
        }

        private void HandleRestoreObject(BaseObject obj)
        {
            // A sawmill only sets the flag. A mill sets the flag and calls Next every time one is
            // created.
            if (obj.ObjectType == ObjectType.Obj_Sawmill01)
            {
                isSawmillRestored = true;
            }
            if (obj.IsMill)
            {
                isSawmillRestored = true;
                Next();
            }

            if (isHumoristHouseRestored && isSawmillRestored && !isShowHumoristTutorial)
            {
                isShowHumoristTutorial = true;

                Next();
            }
        }

        private void OnResourcesAmountChangedHandler(ResourcesAmount resources)
        {

        }

        /// <summary>
        /// The Player subscription is removed unconditionally. The GameLogicManager one is removed
        /// only while that singleton is inited.
        /// </summary>
        private void OnDestroy()
        {
            Player.I.event_resourcesAmountChanged -= OnResourcesAmountChangedHandler;
            if (wqLocalSingletonBehaviour<GameLogicManager>.Inited)
            {
                GameLogicManager.I.event_afterObjectCreated -= HandleRestoreObject;
            }
        }
    }
}
