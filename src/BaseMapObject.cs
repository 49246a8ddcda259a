using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Base for the objects placed on a level map that units work on. A tap on its UI item shows the
    /// object's hint and selects it. It counts the units that arrive for the current job, and only
    /// the finish of the last of them applies the result of the job.
    /// </summary>
    public class BaseMapObject : BaseObject
    {
        [HeaderAttribute("BaseMapObject Fields")]
        public BuildingAnimation workAnim;
        public List<WorkPoint> workPoints = new List<WorkPoint>();

        /// <summary>
        /// Units of all kinds that the current job needs. ActionsQueueManager sets it when it
        /// sends them.
        /// </summary>
        [HideInInspector]
        public int neededWorkers;

        public event System.Action workFinished_event;

        protected Vector3 effectPos;
        protected EffectBase spawnedEffect;

        // Units that arrived for the current job, and those of them that finished it. Both are
        // cleared when the last one finishes, so the next job counts from zero.
        [System.NonSerialized]
        private List<Unit> arrivedWorkers = new List<Unit>();
        [System.NonSerialized]
        private List<Unit> finishedWorkers = new List<Unit>();

        /// <summary>
        /// Units wait for this before they start working, so a job shared by several units starts
        /// when the last of them is there.
        /// </summary>
        public bool IsAllWorkersArrived
        {
            get { return arrivedWorkers.Count >= neededWorkers; }
        }

        /// <summary>
        /// True while the player has an action on this object, either waiting for units or being
        /// worked.
        /// </summary>
        public bool IsInTaskQueue
        {
            get
            {
                return ActionsQueueManager.I.actionsQueue.Any(a => a.target == this)
                    || ActionsQueueManager.I.actionsInProgress.Any(a => a.target == this);
            }
        }

        void OnEnable()
        {
            // A flying product icon carries this component without a UI item.
            if (uiItem != null)
            {
                uiItem.OnClick += HandleOnClick;
            }
        }

        void OnDisable()
        {
            if (uiItem != null)
            {
                uiItem.OnClick -= HandleOnClick;
            }
        }

        protected virtual void Update()
        {
        }

        void HandleOnClick()
        {
            ShowHint();
            GameLogicManager.I.SelectObject(this);
        }

        /// <summary>
        /// Only one hint is shown at a time: the hall shows its own trade panel, every other object
        /// the panel of InfoPanelManager above it.
        /// </summary>
        void ShowHint()
        {
            InfoPanelManager.I.HideInfoPanel();
            foreach (Hall hall in FindObjectsOfType<Hall>())
            {
                hall.HideInfoPanel();
            }

            if (IsHall)
            {
                (this as Hall).ShowInfoPanel();
            }
            else
            {
                InfoPanelManager.I.ShowInfoPanel(this);
            }
        }

        /// <summary>
        /// A unit that comes back to the object during the same job is counted once.
        /// </summary>
        public void WorkerArrived(Unit worker)
        {
            if (!arrivedWorkers.Contains(worker))
            {
                arrivedWorkers.Add(worker);
            }
        }

        /// <summary>
        /// The finish of the last unit of the job hands the job to ObjectsManager once and raises
        /// workFinished_event. A unit that did not arrive for this job, or that already finished
        /// it, is ignored.
        /// </summary>
        public void WorkFinished(Unit worker, ActionType action)
        {
            if (!arrivedWorkers.Contains(worker) || finishedWorkers.Contains(worker))
            {
                return;
            }
            finishedWorkers.Add(worker);

            if (!IsAllWorkersArrived || finishedWorkers.Count < arrivedWorkers.Count)
            {
                return;
            }

            arrivedWorkers.Clear();
            finishedWorkers.Clear();

            ObjectsManager.I.HandleWorkFinished(this, action);

            if (workFinished_event != null)
            {
                workFinished_event();
            }
        }
    }
}
