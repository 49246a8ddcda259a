/*
 * Advances a tutorial about disease, restored buildings and the sleepyhead. Update turns the UI
 * blocker off every frame and calls Next once, when DiseaseUnitManager reports its first disease.
 * Each humorist house created calls Next. A resource change can start the sleepyhead step: it
 * disables the Sleepyhead collider until the tutorial button turns it back on. Awake subscribes to
 * object creation and resource changes, and OnDestroy removes both.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class TutorialImplementation38 : TutorialImplementation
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
        /// True until the first-disease Next fires, which limits that Next to one call.
        /// </summary>
        public bool stage1 = true;


        protected override void Awake()
        {
            base.Awake();

            GameLogicManager.I.event_afterObjectCreated += HandleRestoreObject;
            Player.I.event_resourcesAmountChanged += OnResourcesAmountChangedHandler;
            GameGUIManager.I.UIBlockerSetActive(false);

        }

        /// <summary>
        /// Calls FindObjectOfType on every frame. Unlike the building tutorial, it advances as soon
        /// as firstdiseased is set, with no second condition.
        /// </summary>
        void Update()
        {
            GameGUIManager.I.UIBlockerSetActive(false);

            if (FindObjectOfType<DiseaseUnitManager>().firstdiseased)
            {
                if (stage1)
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

        public void OnTutorialButton_ClickedFromSawmill(tk2dUIItem btn)
        {
            ObjButton_Clicked(btn);
            Next();
        }

        /// <summary>
        /// Turns back on the collider that OnResourcesAmountChangedHandler turned off, then
        /// advances.
        /// </summary>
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
            // Every humorist house created calls Next, not just the first one.
            if (obj.ObjectType == ObjectType.Obj_HumoristHouse01)
            {
                Next();
            }
            if (obj.ObjectType == ObjectType.Obj_Sawmill01)
            {
                isSawmillRestored = true;
            }

            if (isHumoristHouseRestored && isSawmillRestored && !isShowHumoristTutorial)
            {
                isShowHumoristTutorial = true;

                Next();
            }

            if (obj.ObjectType == ObjectType.Obj_WizardHouse01)
            {
            }
        }

        /// <summary>
        /// Food must be strictly above 5: an amount of 6 passes, 5 does not.
        /// isShowSleepyheadTutorial makes this fire only once.
        /// </summary>
        private void OnResourcesAmountChangedHandler(ResourcesAmount resources)
        {
            if (isWizardHouseRestored && (resources.food > 5) && !isShowSleepyheadTutorial)
            {
                isShowSleepyheadTutorial = true;
                
                // Disabling the collider keeps the Sleepyhead from taking input until the tutorial
                // button re-enables it.
                sleepyheadCollider = FindObjectOfType<Sleepyhead>().GetComponent<SphereCollider>();
                sleepyheadCollider.enabled = false;

                Next();
            }
        }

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
