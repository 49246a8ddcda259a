/*
 * Plays a window's show and hide animations from wqCustomClip components. It picks one of eight
 * clips from the base class's alternate-animation and reverse flags. A coroutine then adds the
 * clip's offsets to the window's default pose each frame and drives tk2d opacity, calling the base
 * class's start and finish hooks around the playback. SetLayer places the window by world z. When
 * actionpanel is set, Update also keeps an action panel below a top line and keeps the window's
 * parent inside the horizontal camera edges that Start measures.
 */
namespace TimeManagerEngine
{
    using System.Collections;

    using UnityEngine;

    public class wqWindowCustomClip : wqWindow
    {
        [SerializeField]
        private wqCustomClip animShowClip;

        [SerializeField]
        private wqCustomClip animHideClip;

        [SerializeField]
        private wqCustomClip animShowReverseClip;

        [SerializeField]
        private wqCustomClip animHideReverseClip;

        [SerializeField]
        private wqCustomClip altAnimShowClip;

        [SerializeField]
        private wqCustomClip altAnimHideClip;

        [SerializeField]
        private wqCustomClip altAnimShowReverseClip;

        [SerializeField]
        private wqCustomClip altAnimHideReverseClip;

        /// <summary>
        /// Taken from the same GameObject in Awake. When it is absent, alpha curves have no effect.
        /// </summary>
        private tk2dOpacityAdapter opacityAdapter;
        public Transform TopPanelLine;
        public bool actionpanel = false;
        public tk2dSlicedSprite background;
        public Transform ActionPanel;

        /// <summary>
        /// World-space camera edges measured once in Start. Update compares the window against xMin
        /// and xMax only.
        /// </summary>
        private float xMin;
        private float xMax;
        private float yMin;
        private float yMax;

        protected override void Awake()
        {
            base.Awake();
            this.opacityAdapter = this.GetComponent<tk2dOpacityAdapter>();
        }

        private void Start()
        {
            CameraBorders();
        }

        /// <summary>
        /// Only the world z changes. wqWindowManager passes its depth values through here.
        /// </summary>
        public override void SetLayer(float layer)
        {
            Vector3 newPos = this.transform.position;
            newPos.z = layer;
            this.transform.position = newPos;
        }

        /// <summary>
        /// Alternate chooses the alt clip set, and reverse then overrides within that set. For
        /// example, reverse plus alternate picks altAnimShowReverseClip. When the window is not
        /// animated or the chosen clip is null, no coroutine starts, so this method does not call
        /// the show start and finish hooks. StopAllCoroutines cancels a hide still running so that
        /// two coroutines do not write the transform at once.
        /// </summary>
        public override void Show()
        {
            base.Show();
            wqCustomClip animClip = null;

            if (this.IsAlternateAnims)
            {
                animClip = this.altAnimShowClip;
            }
            else
            {
                animClip = this.animShowClip;
            }

            if (this.IsReverse && this.IsAlternateAnims)
            {
                animClip = this.altAnimShowReverseClip;
            }
            else if (this.IsReverse)
            {
                animClip = this.animShowReverseClip;
            }

            if (this.IsAnimated && animClip != null)
            {
                this.StopAllCoroutines();
                this.StartCoroutine(this.ShowWindow(animClip));
            }
        }

        /// <summary>
        /// Requires TopPanelLine, background and ActionPanel whenever actionpanel is true. When the
        /// panel's y plus 150 passes the top line, the panel is moved to 210 below that line. When
        /// the window's left edge, minus a 3-unit margin, touches xMin, the parent's x is set to
        /// xMin plus half the background width plus 30. For example, xMin -480 and width 200 give
        /// -350. The right edge is handled the same way against xMax.
        /// </summary>
        public void Update()
        {
            if (actionpanel)
            {
                if (ActionPanel.position.y + 150f > TopPanelLine.position.y)
                {
                    ActionPanel.transform.position = new Vector3(ActionPanel.position.x, TopPanelLine.position.y - 210f, ActionPanel.position.z);
                }
                if (this.transform.position.x - background.dimensions.x / 2f - 3 <= xMin)
                {
                    this.transform.parent.transform.position = new Vector3(xMin + background.dimensions.x / 2f + 30f, this.transform.parent.transform.position.y, this.transform.parent.transform.position.z);
                }
                if (this.transform.position.x + background.dimensions.x / 2f + 3 >= xMax)
                {
                    this.transform.parent.transform.position = new Vector3(xMax - background.dimensions.x / 2f - 30f, this.transform.parent.transform.position.y, this.transform.parent.transform.position.z);
                }
            }
        }

        /// <summary>
        /// Picks the hide clip with the same alternate and reverse precedence as Show and restarts
        /// the coroutine the same way.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            wqCustomClip animClip = null;

            if (this.IsAlternateAnims)
            {
                animClip = this.altAnimHideClip;
            }
            else
            {
                animClip = this.animHideClip;
            }

            if (this.IsReverse && this.IsAlternateAnims)
            {
                animClip = this.altAnimHideReverseClip;
            }
            else if (this.IsReverse)
            {
                animClip = this.animHideReverseClip;
            }

            if (this.IsAnimated && animClip != null)
            {
                this.StopAllCoroutines();
                this.StartCoroutine(this.HideWindow(animClip));
            }
        }

        /// <summary>
        /// The time advances before each sample, so the first frame samples at deltaTime, not 0,
        /// and the last frame can sample past the clip's end. For example, with length 0.5 and
        /// frames of 0.2, samples fall at 0.2, 0.4 and 0.6, and the loop then stops. Each yield
        /// waits one frame. OnFinishShow runs only if the coroutine is not stopped first.
        /// </summary>
        private IEnumerator ShowWindow(wqCustomClip animClip)
        {
            this.OnStartShow();
            Vector3 pos = this.defaultPos;
            Vector3 scale = this.defaultScale;
            Vector3 rotation = this.defaultRotation;
            float animTime = 0.0f;

            while (!animClip.IsAnimFinished(animTime))
            {
                animTime += Time.deltaTime;
                pos = this.defaultPos + animClip.GetPosition(animTime);
                scale = this.defaultScale + animClip.GetScale(animTime);
                rotation = this.defaultRotation + (animClip.GetEulerAngles(animTime));
                this.transform.localPosition = pos;
                this.transform.localScale = scale;
                this.transform.localEulerAngles = rotation;
                if (this.opacityAdapter != null)
                {
                    this.opacityAdapter.opacity = new Color(0, 0, 0, animClip.GetAlphaValue(animTime));
                }

                yield return 0;
            }

            this.OnFinishShow();
        }

        /// <summary>
        /// Mirrors ShowWindow between the hide hooks. The transform is left at the clip's final
        /// sample rather than reset to the default pose.
        /// </summary>
        private IEnumerator HideWindow(wqCustomClip animClip)
        {
            this.OnStartHide();
            Vector3 pos = this.defaultPos;
            Vector3 scale = this.defaultScale;
            Vector3 rotation = this.defaultRotation;
            float animTime = 0.0f;

            while (!animClip.IsAnimFinished(animTime))
            {
                animTime += Time.deltaTime;
                pos = this.defaultPos + animClip.GetPosition(animTime);
                scale = this.defaultScale + animClip.GetScale(animTime);
                rotation = this.defaultRotation + (animClip.GetEulerAngles(animTime));
                this.transform.localPosition = pos;
                this.transform.localScale = scale;
                this.transform.localEulerAngles = rotation;
                if (this.opacityAdapter != null)
                {
                    this.opacityAdapter.opacity = new Color(0, 0, 0, animClip.GetAlphaValue(animTime));
                }

                yield return 0;
            }

            this.OnFinishHide();
        }

        /// <summary>
        /// Needs a camera tagged MainCamera. Viewport x 0 and 1 give the left and right edges, and
        /// viewport y 0 and 1 give the bottom and top edges, all at viewport depth 0.
        /// </summary>
        private void CameraBorders()
        {
            Camera mainCamera = Camera.main;
            this.xMin = mainCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).x;
            this.xMax = mainCamera.ViewportToWorldPoint(new Vector3(1f, 0f, 0f)).x;
            this.yMin = mainCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).y;
            this.yMax = mainCamera.ViewportToWorldPoint(new Vector3(0f, 1f, 0f)).y;
        }
    }
}
