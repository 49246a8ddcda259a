/*
 * Sets up the opening dialog when a level starts. If the player has dialogs on, it instantiates
 * the dialog prefab under this object and launches it once game time runs at normal speed;
 * otherwise it waits for the same moment and opens the StartMessage window. When the player's
 * dialog setting changes, turning dialogs on reloads the scene, and turning them off hides the
 * dialog and moves on to the start message. While a dialog exists, its click zone is turned off
 * whenever a pause panel is showing.
 */
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    public class DialogsManager : wqLocalSingletonBehaviour<DialogsManager>
    {
        [SerializeField]
        private ImplementationPrefabDescription[] implementationsPrefabsDescriptions;

        private DialogImplementation implementation;

        private bool needToLaunchDialog;

        public bool NeedToLaunchDialog
        {
            get { return needToLaunchDialog; }
            set { needToLaunchDialog = value; }
        }

        private bool gameTimeEventAssociated;

        private void Awake()
        {
            // Base Awake runs first for the singleton set-up.
            base.Awake();
            NeedToLaunchDialog = true;
            // Subscribed once here; the handler unsubscribes itself on the first level start.
            GameLogicManager.I.event_levelStarted += LevelStarted_handler;
        }

        public bool DialogIsActive
        {
            get
            {
                // Active means a dialog was created and the descendant reached by taking child 0
                // three levels down is showing.
                return implementation != null && this.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.activeSelf;
            }
        }

        private void OnEnable()
        {
            Player.I.event_dialog_enabled_changed += DialogEnabledChanged_handler;
        }

        private void Update()
        {
            if (implementation == null)
                return;
            // The dialog's click zone stops taking taps while the pause panel is active and
            // resumes when it closes; child 0 must carry DialogImplementation01.
            if (FindObjectOfType<PausePanel>() != null && FindObjectOfType<PausePanel>().isActiveAndEnabled)
            {
                this.transform.GetChild(0).GetComponent<DialogImplementation01>().clickZONE.GetComponent<tk2dUIItem>().enabled = false;
            }
            else
            {
                this.transform.GetChild(0).GetComponent<DialogImplementation01>().clickZONE.GetComponent<tk2dUIItem>().enabled = true;
            }
        }

        private void LevelStarted_handler(int targetLevel)
        {
            // Handled only once per instance.
            GameLogicManager.I.event_levelStarted -= LevelStarted_handler;

            if (!Player.I.DialogEnabled)
            {
                // The start message then opens through ShowDialog once the goals window is closed.
                AppTimer.I.event_GameTimeScaleChanged += GameTimeScaled_handler;
                gameTimeEventAssociated = true;
                return;
            }

            // The description for target level 1 is used, whatever level started.
            var description = implementationsPrefabsDescriptions.FirstOrDefault(x => x.targetLevel.Equals(1));
            if (description != null)
            {
                this.implementation = Instantiate(description.targetPrefab).GetComponent<DialogImplementation>();
                // Parenting the dialog under this object puts it where the GetChild(0) lookups in
                // this class expect it.
                this.implementation.transform.parent = this.transform;
                this.implementation.transform.localPosition = new Vector3(0, 0, -10);

                // Launch waits for the next change of game time scale to 1.
                gameTimeEventAssociated = true;
                AppTimer.I.event_GameTimeScaleChanged += GameTimeScaled_handler;
            }
        }

        private void DialogEnabledChanged_handler()
        {
            if (Player.I.DialogEnabled)
            {
                // Turning dialogs on reloads the current scene, so the level restarts and the
                // dialog is built in the enabled branch.
                Application.LoadLevel(Application.loadedLevelName);
            }
            else
            {
                if (implementation != null)
                {
                    // A dialog page still on screen means the dialog launched and has not closed,
                    // so the start message that its close would open is opened here.
                    bool running = implementation.transform.GetChild(0).gameObject.activeSelf;
                    implementation.gameObject.SetActive(false);
                    if (running)
                        ShowDialog();
                }
                // The UI blocker is released in every case where dialogs are turned off.
                GameGUIManager.I.UIBlockerSetActive(false);
            }
        }

        public void ShowDialog()
        {
            // With dialogs on and a first grandchild present, that grandchild is shown and the
            // timer unpaused; otherwise the start message window opens.
            if (Player.I.DialogEnabled && this.transform.GetChild(0).GetChild(0))
            {
                this.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                TimerPanel m_TimerPanel = FindObjectOfType<TimerPanel>();
                if (m_TimerPanel)
                    m_TimerPanel.PauseTimer = false;
            }
            else
            {
                GameGUIManager.Instance.windowManager.ShowWnd("StartMessage", true, false, false);
            }
        }

        private void OnDisable()
        {
            Player.I.event_dialog_enabled_changed -= DialogEnabledChanged_handler;
            // The flag records that the time-scale handler may still be attached, so it is removed
            // only when it was added.
            if (gameTimeEventAssociated)
            {
                gameTimeEventAssociated = false;
                AppTimer.I.event_GameTimeScaleChanged -= GameTimeScaled_handler;
            }
        }


        private void GameTimeScaled_handler(float val)
        {
            // Other scale values are ignored and the handler stays attached; at exactly 1 it
            // detaches, so the launch happens once.
            if (val.Equals(1f))
            {
                AppTimer.I.event_GameTimeScaleChanged -= GameTimeScaled_handler;
                LaunchImplementation();
            }
        }

        private void LaunchImplementation()
        {
            // With dialogs off, ShowDialog takes its else branch and opens StartMessage.
            if (!Player.I.DialogEnabled)
            {
                ShowDialog();
                return;
            }

            // The implementation must exist here; the enabled branch of LevelStarted_handler
            // creates it before attaching this handler.
            implementation.Launch();
        }

        public bool HasImplementationForLevel(int level)
        {
            // Every level reports having an implementation.
            return true;
        }

        [System.Serializable]
        public class ImplementationPrefabDescription
        {
            /// <summary>
            /// Level a description is meant for; LevelStarted_handler looks for the entry with
            /// value 1.
            /// </summary>
            public int targetLevel;
            public GameObject targetPrefab;
            public GameObject targePrefabWithTopBanner;
        }

    }
}
