namespace TimeManagerEngine
{
    using System.Collections;

    using UnityEngine;

    /// <summary>
    /// A window that wqWindowManager shows and hides. Show and Hide set IsAnimatePlaying until the
    /// matching OnFinishShow or OnFinishHide runs. A subclass that animates stops the base
    /// coroutines and calls OnStart and OnFinish itself; otherwise the base completes the show or
    /// hide one frame later by itself, so the manager's queues never wait forever.
    /// </summary>
    public class wqWindow : MonoBehaviour
    {
        /// <summary>
        /// Empty means the manager registers the window under its GameObject name.
        /// </summary>
        [SerializeField]
        private string windowName;

        [SerializeField]
        private bool isAlternateAnims = false;

        private bool isAnimated = true;
        private bool isReverse = false;
        private bool isShowed = false;
        private bool isHidden = false;
        private bool isAnimatePlaying = false;

        /// <summary>
        /// Counts Show and Hide calls, so a base completion left over from an earlier call does
        /// nothing.
        /// </summary>
        private int showHideCounter;

        /// <summary>
        /// The transform as it was in Awake; animations add their offsets to these.
        /// </summary>
        protected Vector3 defaultPos;
        protected Vector3 defaultScale;
        protected Vector3 defaultRotation;

        public string WindowName
        {
            get { return this.windowName; }
            set { this.windowName = value; }
        }

        public bool IsAlternateAnims
        {
            get { return this.isAlternateAnims; }
        }

        public bool IsAnimated
        {
            get { return this.isAnimated; }
            set { this.isAnimated = value; }
        }

        public bool IsReverse
        {
            get { return this.isReverse; }
            set { this.isReverse = value; }
        }

        public bool IsShowed
        {
            get { return this.isShowed; }
        }

        public bool IsHidden
        {
            get { return this.isHidden; }
        }

        public bool IsAnimatePlaying
        {
            get { return this.isAnimatePlaying; }
        }

        protected virtual void Awake()
        {
            this.defaultPos = this.transform.localPosition;
            this.defaultScale = this.transform.localScale;
            this.defaultRotation = this.transform.localEulerAngles;
        }

        /// <summary>
        /// Sets the window's world z, which is its draw depth.
        /// </summary>
        public virtual void SetLayer(float layer)
        {
            Vector3 newPos = this.transform.position;
            newPos.z = layer;
            this.transform.position = newPos;
        }

        public virtual void Show()
        {
            this.showHideCounter++;
            this.isShowed = false;
            this.isHidden = false;
            this.isAnimatePlaying = true;

            // An inactive window cannot run a coroutine, so it completes at once.
            if (this.gameObject.activeInHierarchy)
            {
                this.StartCoroutine(this.CompleteShow(this.showHideCounter));
            }
            else
            {
                this.OnStartShow();
                this.OnFinishShow();
            }
        }

        public virtual void Hide()
        {
            this.showHideCounter++;
            this.isShowed = false;
            this.isHidden = false;
            this.isAnimatePlaying = true;

            if (this.gameObject.activeInHierarchy)
            {
                this.StartCoroutine(this.CompleteHide(this.showHideCounter));
            }
            else
            {
                this.OnStartHide();
                this.OnFinishHide();
            }
        }

        protected virtual void OnStartShow()
        {
            this.isAnimatePlaying = true;
        }

        protected virtual void OnFinishShow()
        {
            this.isShowed = true;
            this.isHidden = false;
            this.isAnimatePlaying = false;
        }

        protected virtual void OnStartHide()
        {
            this.isAnimatePlaying = true;
        }

        protected virtual void OnFinishHide()
        {
            this.isHidden = true;
            this.isShowed = false;
            this.isAnimatePlaying = false;
        }

        /// <summary>
        /// Waits one frame first: a subclass that animates calls StopAllCoroutines in its Show
        /// right after base.Show, which ends this before it does anything.
        /// </summary>
        private IEnumerator CompleteShow(int counter)
        {
            yield return null;

            if (counter == this.showHideCounter)
            {
                this.OnStartShow();
                this.OnFinishShow();
            }
        }

        private IEnumerator CompleteHide(int counter)
        {
            yield return null;

            if (counter == this.showHideCounter)
            {
                this.OnStartHide();
                this.OnFinishHide();
            }
        }
    }
}
