/*
 * Picks and runs the tutorial for the current level. On the first level-started event, if
 * tutorials are enabled, it instantiates the prefab whose targetLevel matches Player's current
 * level and parents the instance under this object. It then waits on AppTimer's time-scale event
 * and calls Launch once the scale becomes exactly 1. Turning tutorials on reloads the scene;
 * turning them off deactivates the instance and unblocks the UI.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System;
    using System.Linq;

    public class TutorialsManager : wqLocalSingletonBehaviour<TutorialsManager>
    {
        /// <summary>
        /// Null until a description matches the current level.
        /// </summary>
        private TutorialImplementation implementation;

        private bool needToLaunchTutorial;

        public bool NeedToLaunchTutorial
        {
            get { return needToLaunchTutorial; }
            set { needToLaunchTutorial = value; }
        }

        [System.Serializable]
        public class ImplementationPrefabDescription
        {
            /// <summary>
            /// Compared against Player.I.CurrentLevel, not against the level passed to the
            /// level-started event.
            /// </summary>
            public int targetLevel;

            public GameObject targetPrefab;
            public GameObject targePrefabWithTopBanner;
        }

        [SerializeField]
        private ImplementationPrefabDescription[] implementationsPrefabsDescriptions;

        /// <summary>
        /// Records the time-scale subscription so OnDisable removes it only when it was made.
        /// </summary>
        private bool gameTimeEventAssociated;

        private void Awake()
        {
            base.Awake();

            NeedToLaunchTutorial = false;

            GameLogicManager.I.event_levelStarted += LevelStarted_handler;
        }

        private void OnEnable()
        {
            Player.I.event_tutorial_enabled_changed += TutorialEnabledChanged_handler;
        }

        private void LevelStarted_handler(int targetLevel)
        {
            // Unsubscribes first, so only the first level start is handled, even when tutorials
            // are disabled and the method returns early.
            GameLogicManager.I.event_levelStarted -= LevelStarted_handler;

            if (!Player.I.TutorialEnabled)
            {
                return;
            }

            // If several descriptions share a level, the first one wins. The result is null when
            // none match.
            ImplementationPrefabDescription description = implementationsPrefabsDescriptions.
                FirstOrDefault(x => 
                {
                    return x.targetLevel.Equals(Player.I.CurrentLevel);
                });

            if (description != null)
            {

                    implementation = Instantiate(description.targetPrefab).GetComponent<TutorialImplementation>();
                    implementation.transform.parent = this.transform;
                    // The local z of -10 places the tutorial in front of this object's origin.
                    implementation.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);

                gameTimeEventAssociated = true;
                AppTimer.I.event_GameTimeScaleChanged += GameTimeScaled_handler;
            }
        }

        private void TutorialEnabledChanged_handler()
        {
            // Перезагружаем уровень чтобы запустить туториал через правильный путь.
            if (Player.I.TutorialEnabled)
            {
                Application.LoadLevel(Application.loadedLevelName);
            }
            else
            {
                if (implementation != null)
                {
                    implementation.gameObject.SetActive(false);
                }

                GameGUIManager.I.UIBlockerSetActive(false);
            }
        }

        private void OnDisable()
        {
            Player.I.event_tutorial_enabled_changed -= TutorialEnabledChanged_handler;

            if (gameTimeEventAssociated)
            {
                gameTimeEventAssociated = false;
                AppTimer.I.event_GameTimeScaleChanged -= GameTimeScaled_handler;
            }
        }

        private void GameTimeScaled_handler(float val)
        {
            // An exact comparison: a scale of 0.5 or 2 is ignored, and the handler keeps listening
            // until the value is exactly 1.
            if (val.Equals(1))
            {
                // The flag stays true after this unsubscribe. OnDisable then removes the handler
                // again, which does nothing for a delegate that is no longer attached.
                AppTimer.I.event_GameTimeScaleChanged -= GameTimeScaled_handler;
                LaunchImplementation();
            }
        }

        private void LaunchImplementation()
        {
            // Checked again because the setting may have been turned off between instantiation and
            // the time-scale change.
            if (!Player.I.TutorialEnabled)
            {
                return;
            }

            implementation.Launch();
        }

        public bool HasImplementationForLevel(int level)
        {
            // Uses the same lookup as LevelStarted_handler. It returns true when any description's
            // targetLevel equals the given level.
            return !(implementationsPrefabsDescriptions.
                        FirstOrDefault(x => 
                        {
                            return x.targetLevel.Equals(level);
                        }) == null);
        }
    }
}
