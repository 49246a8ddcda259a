/*
 * Manages queues of windows to show and hide, and advances those queues once per frame. It calls
 * each wqWindow's Show or Hide and moves the window between the to-show, showed and to-hide lists
 * when IsShowed or IsHidden reports that it finished. Update picks one of three orderings from the
 * Inspector flags: shows and hides in the same frame, shows before hides, or hides before shows.
 * Callers use ShowWnd, HideWnd, HideAll and ChangeWndTo, either by reference or by the names that
 * Awake registers from the windows array. Depth is tracked by currWindowLayer, and a shadow
 * backdrop fades through two named coroutines that stop each other.
 */
namespace TimeManagerEngine
{
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    public class wqWindowManager : MonoBehaviour
    {
        [SerializeField]
        private string managerName;

        public GameObject shadow;

        /// <summary>
        /// Z of the first shown window. Each later one steps by offWindowLayer, so the defaults 900
        /// and -10 stack three windows at 900, 890 and 880.
        /// </summary>
        [SerializeField]
        private float windowLayer = 900.0f;

        [SerializeField]
        private float offWindowLayer = -10.0f;

        [SerializeField]
        private wqWindow[] windows;

        /// <summary>
        /// Z given to the next window passed to ShowWnd. It moves one step per accepted show and
        /// steps back when a hide finishes or a queued show is cancelled.
        /// </summary>
        private float currWindowLayer;

        /// <summary>
        /// Consulted only when isShowHideTogether is false. With both flags off, hides run before
        /// shows.
        /// </summary>
        [SerializeField]
        private bool isShowThenHide = false;

        [SerializeField]
        private bool isShowHideTogether = false;

        /// <summary>
        /// When false, only the first entry of each queue is handled per frame, so queued windows
        /// animate one after another. When true, every queued entry is handled at once.
        /// </summary>
        [SerializeField]
        private bool isGroupAnimation = false;

        /// <summary>
        /// A reverse request reaches a window only when this is set.
        /// </summary>
        [SerializeField]
        private bool isNeedReverseAnims = false;

        /// <summary>
        /// Cleared by ShowWnd and HideWnd. Set again when Update starts a window's show.
        /// </summary>
        private wqWindow currentWindow;

        public GameObject GuidePanel;

        public string ManagerName
        {
            get { return this.managerName; }
            set { this.managerName = value; }
        }

        public wqWindow CurrentWindow
        {
            get
            {
                return this.currentWindow;
            }
        }

        /// <summary>
        /// A window waits in the to-show list until IsShowed, then moves to the showed list.
        /// HideWnd moves it from showed to to-hide, and it leaves that list once IsHidden and
        /// deactivated.
        /// </summary>
        private List<wqWindow> toShowWndList = new List<wqWindow>();
        private List<wqWindow> toHideWndList = new List<wqWindow>();
        private List<wqWindow> showedWndList = new List<wqWindow>();
        /// <summary>
        /// While isShowHideTogether is set, this chooses which overload of UpdateShowHideTogether
        /// runs.
        /// </summary>
        public bool hideshadow = true;

        /// <summary>
        /// At a speed of 2 alpha per second, fading between 0 and 0.4 takes about 0.2 seconds.
        /// </summary>
        private float maxShadowAlpha = 0.4f;
        private Color currShadowColor = Color.black;
        private float minShadowAlpha = 0.0f;
        private float shadowEffectSpeed = 2.0f;
        private tk2dBaseSprite shadowSprite = null;

        /// <summary>
        /// True while ShadowHiding runs. A second start exits at once, and ShowWnd treats a
        /// backdrop in this state as needing a fade in.
        /// </summary>
        private bool isHidinfStarted = false;

        /// <summary>
        /// Maps names to windows. The index map below gives each window's position in the windows
        /// array, which ChangeWndTo uses as an ordering.
        /// </summary>
        private Dictionary<string, wqWindow> allWindows = new Dictionary<string, wqWindow>();
        private Dictionary<wqWindow, int> allWindowsIndex = new Dictionary<wqWindow, int>();

        /// <summary>
        /// Predicate for RemoveAll. The update loops null out finished entries instead of removing
        /// them, so indices and Count stay fixed while they iterate.
        /// </summary>
        private static bool NullWindows(wqWindow w)
        {
            return w == null;
        }

        public bool isContainersEmpty()
        {
            return this.toShowWndList.Count == 0 && this.toHideWndList.Count == 0 && this.showedWndList.Count == 0;
        }

        /// <summary>
        /// True when the only remaining window is the one being hidden, meaning the last window is
        /// closing.
        /// </summary>
        public bool isNeedToHideShadow()
        {
            return this.toShowWndList.Count == 0 && this.toHideWndList.Count == 1 && this.showedWndList.Count == 0;
        }

        /// <summary>
        /// Judged from the queues alone, not from the windows' own animation state.
        /// </summary>
        public bool isAnimatePlaying()
        {
            return this.toShowWndList.Count != 0 || this.toHideWndList.Count != 0;
        }

        /// <summary>
        /// A window without a name is registered under its GameObject name. A duplicate name, or
        /// the same window listed twice, makes Dictionary.Add throw. A null array entry throws
        /// before any later windows are registered.
        /// </summary>
        private void Awake()
        {
            this.currWindowLayer = this.windowLayer;

            for (int i = 0; i < this.windows.Length; i++)
            {
                if (string.IsNullOrEmpty(this.windows[i].WindowName))
                {
                    this.windows[i].WindowName = this.windows[i].name;
                }

                this.allWindows.Add(this.windows[i].WindowName, this.windows[i]);
                this.allWindowsIndex.Add(this.windows[i], i);
            }
        }

        /// <summary>
        /// With isShowHideTogether set, hideshadow picks the overload. Otherwise isShowThenHide
        /// orders shows first, and the fallback orders hides first.
        /// </summary>
        private void Update()
        {
            if (this.isShowHideTogether && hideshadow)
            {
                UpdateShowHideTogether();
            }
            else if (this.isShowHideTogether && !hideshadow)
            {
                UpdateShowHideTogether(hideshadow);
            }
            else if (this.isShowThenHide)
            {
                UpdateShowThenHide();
            }
            else
            {
                UpdateHideThenShow();
            }
        }

        /// <summary>
        /// Handles the show queue and the hide queue in the same frame. For each handled entry, a
        /// finished window is moved on, and an idle window is activated and told to Show or Hide.
        /// Each finished hide adds back one step, so with -10 the next slot goes from 880 to 890.
        /// Completed shows restack through RecalculateLayers.
        /// </summary>
        private void UpdateShowHideTogether()
        {
            int animatedWindows = 1;

            if (this.toShowWndList.Count > 0)
            {
                animatedWindows = 1;
                if (this.isGroupAnimation)
                {
                    animatedWindows = this.toShowWndList.Count;
                }

                for (int i = 0; i < animatedWindows; i++)
                {
                    if (this.toShowWndList[i].IsShowed)
                    {
                        this.showedWndList.Add(this.toShowWndList[i]);
                        this.toShowWndList[i] = null;

                        RecalculateLayers();
                    }
                    else if (!this.toShowWndList[i].IsAnimatePlaying)
                    {
                        this.toShowWndList[i].gameObject.SetActive(true);
                        this.toShowWndList[i].Show();
                        this.currentWindow = this.toShowWndList[i];
                    }
                }

                this.toShowWndList.RemoveAll(NullWindows);
            }

            if (this.toHideWndList.Count > 0)
            {
                animatedWindows = 1;
                if (this.isGroupAnimation)
                {
                    animatedWindows = this.toHideWndList.Count;
                }

                for (int i = 0; i < animatedWindows; i++)
                {
                    if (this.toHideWndList[i].IsHidden)
                    {
                        this.toHideWndList[i].gameObject.SetActive(false);
                        this.toHideWndList[i] = null;
                        this.currWindowLayer -= this.offWindowLayer;
                        RecalculateLayers();
                    }
                    else if (!this.toHideWndList[i].IsAnimatePlaying)
                    {
                        this.toHideWndList[i].Hide();
                    }
                }

                this.toHideWndList.RemoveAll(NullWindows);
            }

            // This moves the backdrop onto layer 5 and its z to 0, and turns off its collider.
            if (shadow != null && shadow.layer != 5)
            {
                shadow.layer = 5;
                shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x, shadow.transform.localPosition.y, 0f);
                shadow.GetComponent<BoxCollider>().enabled = false;
            }

            // The condition stays true on every frame until the hidden window leaves the queue, so
            // the coroutine is started repeatedly. Its isHidinfStarted guard makes the extra runs
            // return immediately.
            if (shadow != null && this.isNeedToHideShadow())
            {
                shadow.SetActive(false);
                StartCoroutine("ShadowHiding");
            }
        }

        /// <summary>
        /// Runs the same queue steps as the other overload. Its only caller passes false, so the
        /// backdrop block always runs. When the last window is hiding, the backdrop moves to z 67
        /// with its collider off. Any backdrop not on layer 0 is moved back to layer 0 at z 67.
        /// </summary>
        private void UpdateShowHideTogether(bool hidshdw)
        {
            int animatedWindows = 1;

            if (this.toShowWndList.Count > 0)
            {
                animatedWindows = 1;
                if (this.isGroupAnimation)
                {
                    animatedWindows = this.toShowWndList.Count;
                }

                for (int i = 0; i < animatedWindows; i++)
                {
                    if (this.toShowWndList[i].IsShowed)
                    {
                        this.showedWndList.Add(this.toShowWndList[i]);
                        this.toShowWndList[i] = null;

                        RecalculateLayers();
                    }
                    else if (!this.toShowWndList[i].IsAnimatePlaying)
                    {
                        this.toShowWndList[i].gameObject.SetActive(true);
                        this.toShowWndList[i].Show();
                        this.currentWindow = this.toShowWndList[i];
                    }
                }

                this.toShowWndList.RemoveAll(NullWindows);
            }

            if (this.toHideWndList.Count > 0)
            {
                animatedWindows = 1;
                if (this.isGroupAnimation)
                {
                    animatedWindows = this.toHideWndList.Count;
                }

                for (int i = 0; i < animatedWindows; i++)
                {
                    if (this.toHideWndList[i].IsHidden)
                    {
                        this.toHideWndList[i].gameObject.SetActive(false);
                        this.toHideWndList[i] = null;
                        this.currWindowLayer -= this.offWindowLayer;
                        RecalculateLayers();
                    }
                    else if (!this.toHideWndList[i].IsAnimatePlaying)
                    {
                        this.toHideWndList[i].Hide();
                    }
                }

                this.toHideWndList.RemoveAll(NullWindows);
            }
            if (hidshdw == false)
            {
                if (shadow != null && this.isNeedToHideShadow())
                {
                    shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x, shadow.transform.localPosition.y, 67f);
                    shadow.GetComponent<BoxCollider>().enabled = false;
                }

                if (shadow != null && shadow.layer != 0)
                {
                    shadow.layer = 0;
                    shadow.transform.localPosition = new Vector3(shadow.transform.localPosition.x, shadow.transform.localPosition.y, 67f);
                    shadow.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        /// <summary>
        /// The else-if makes hides wait until the to-show list is empty, so a queued hide starts
        /// only after every pending show has finished.
        /// </summary>
        private void UpdateShowThenHide()
        {
            int animatedWindows = 1;

            if (this.toShowWndList.Count > 0)
            {
                animatedWindows = 1;
                if (this.isGroupAnimation)
                {
                    animatedWindows = this.toShowWndList.Count;
                }

                for (int i = 0; i < animatedWindows; i++)
                {
                    if (this.toShowWndList[i].IsShowed)
                    {
                        this.showedWndList.Add(this.toShowWndList[i]);
                        this.toShowWndList[i] = null;

                        RecalculateLayers();
                    }
                    else if (!this.toShowWndList[i].IsAnimatePlaying)
                    {
                        this.toShowWndList[i].gameObject.SetActive(true);
                        this.toShowWndList[i].Show();
                        this.currentWindow = this.toShowWndList[i];
                    }
                }

                this.toShowWndList.RemoveAll(NullWindows);
            }
            else if (this.toHideWndList.Count > 0)
            {
                animatedWindows = 1;
                if (this.isGroupAnimation)
                {
                    animatedWindows = this.toHideWndList.Count;
                }

                for (int i = 0; i < animatedWindows; i++)
                {
                    if (this.toHideWndList[i].IsHidden)
                    {
                        this.toHideWndList[i].gameObject.SetActive(false);
                        this.toHideWndList[i] = null;
                        this.currWindowLayer -= this.offWindowLayer;
                        RecalculateLayers();
                    }
                    else if (!this.toHideWndList[i].IsAnimatePlaying)
                    {
                        this.toHideWndList[i].Hide();
                    }
                }

                this.toHideWndList.RemoveAll(NullWindows);
            }

            // Unlike the together mode, the backdrop stays active here, and ShadowHiding
            // deactivates it after fading to zero.
            if (shadow != null && this.isNeedToHideShadow())
            {
                StartCoroutine("ShadowHiding");
            }
        }

        /// <summary>
        /// The mirror of UpdateShowThenHide: shows wait until every queued hide has finished and
        /// left the list.
        /// </summary>
        private void UpdateHideThenShow()
        {
            int animatedWindows = 1;

            if (this.toHideWndList.Count > 0)
            {
                animatedWindows = 1;
                if (this.isGroupAnimation)
                {
                    animatedWindows = this.toHideWndList.Count;
                }

                for (int i = 0; i < animatedWindows; i++)
                {
                    if (this.toHideWndList[i].IsHidden)
                    {
                        this.toHideWndList[i].gameObject.SetActive(false);
                        this.toHideWndList[i] = null;
                        this.currWindowLayer -= this.offWindowLayer;
                        RecalculateLayers();
                    }
                    else if (!this.toHideWndList[i].IsAnimatePlaying)
                    {
                        this.toHideWndList[i].Hide();
                    }
                }

                this.toHideWndList.RemoveAll(NullWindows);
            }
            else if (this.toShowWndList.Count > 0)
            {
                animatedWindows = 1;
                if (this.isGroupAnimation)
                {
                    animatedWindows = this.toShowWndList.Count;
                }

                for (int i = 0; i < animatedWindows; i++)
                {
                    if (this.toShowWndList[i].IsShowed)
                    {
                        this.showedWndList.Add(this.toShowWndList[i]);
                        this.toShowWndList[i] = null;

                        RecalculateLayers();
                    }
                    else if (!this.toShowWndList[i].IsAnimatePlaying)
                    {
                        this.toShowWndList[i].gameObject.SetActive(true);
                        this.toShowWndList[i].Show();
                        this.currentWindow = this.toShowWndList[i];
                    }
                }

                this.toShowWndList.RemoveAll(NullWindows);
            }

            if (shadow != null && this.isNeedToHideShadow())
            {
                StartCoroutine("ShadowHiding");
            }
        }

        /// <summary>
        /// Restacks only fully shown windows, in the order they finished showing, starting again
        /// from windowLayer. Windows still animating keep the z that ShowWnd gave them.
        /// </summary>
        private void RecalculateLayers()
        {
            float layer = windowLayer;

            for (int i = 0; i < this.showedWndList.Count; i++)
            {
                this.showedWndList[i].SetLayer(layer);
                layer += this.offWindowLayer;
            }
        }

        /// <summary>
        /// Activates the backdrop, stops any fade out and clears its flag so a later hide can
        /// start. The loop exits on exact equality, which Mathf.Min guarantees by clamping to 0.4.
        /// For example, from 0 with frames of 0.05 the alpha goes 0.1, 0.2, 0.3, 0.4.
        /// </summary>
        private IEnumerator ShadowShowing()
        {
            shadow.SetActive(true);
            StopCoroutine("ShadowHiding");
            isHidinfStarted = false;
            shadowSprite = shadow.GetComponent<tk2dBaseSprite>();
            currShadowColor = shadowSprite.color;
            while (!currShadowColor.a.Equals(maxShadowAlpha))
            {
                currShadowColor.a = Mathf.Min(currShadowColor.a + (this.shadowEffectSpeed * Time.deltaTime), maxShadowAlpha);
                shadowSprite.color = currShadowColor;
                yield return 0;
            }
        }

        /// <summary>
        /// Fades alpha down by the same speed, and Mathf.Max clamps it to exactly 0 so the equality
        /// test ends the loop.
        /// </summary>
        private IEnumerator ShadowHiding()
        {
            if (isHidinfStarted == true) yield break;
            isHidinfStarted = true;
            StopCoroutine("ShadowShowing");
            shadowSprite = shadow.GetComponent<tk2dBaseSprite>();
            currShadowColor = shadowSprite.color;
            while (!currShadowColor.a.Equals(minShadowAlpha))
            {
                currShadowColor.a = Mathf.Max(currShadowColor.a - (this.shadowEffectSpeed * Time.deltaTime), minShadowAlpha);
                shadowSprite.color = currShadowColor;
                yield return 0;
            }

            // The backdrop is deactivated only after alpha reaches zero; a show that arrives
            // meanwhile stops this run and fades the backdrop in again.
            shadow.SetActive(false);
            isHidinfStarted = false;
        }

        /// <summary>
        /// The window's z is set before the checks, so even a rejected call moves it to
        /// currWindowLayer. The call is ignored when the window is already queued to show, when it
        /// is shown and not queued to hide, or when it is animating in together mode. The backdrop
        /// fades in when it is inactive or fading out and is placed one unit past windowLayer.
        /// Passing showShadow false starts a fade out instead.
        /// </summary>
        public void ShowWnd(wqWindow wnd, bool isAnimated = true, bool isReverse = false, bool showShadow = true)
        {
            this.currentWindow = null;
            wnd.SetLayer(this.currWindowLayer);
            if (this.toShowWndList.Contains(wnd))
            {
                return;
            }

            if (this.showedWndList.Contains(wnd) && !this.toHideWndList.Contains(wnd))
            {
                return;
            }

            if (wnd.IsAnimatePlaying && this.isShowHideTogether)
            {
                return;
            }
            wnd.IsAnimated = isAnimated;
            wnd.IsReverse = isReverse && this.isNeedReverseAnims;
            this.toShowWndList.Add(wnd);
            this.currWindowLayer += this.offWindowLayer;

            if (showShadow && this.shadow != null && (!this.shadow.activeSelf || this.isHidinfStarted))
            {
                StartCoroutine("ShadowShowing");
                shadow.transform.position = new Vector3(0, 0, windowLayer + 1);
            }
            else if (!showShadow && this.shadow != null)
            {
                StartCoroutine("ShadowHiding");
            }
        }

        /// <summary>
        /// An unknown name only logs a message and changes no state.
        /// </summary>
        public void ShowWnd(string wndName, bool isAnimated = true, bool isReverse = false, bool showShadow = true)
        {
            if (this.allWindows.ContainsKey(wndName))
            {
                this.ShowWnd(this.allWindows[wndName], isAnimated, isReverse, showShadow);
            }
            else
            {
                Debug.Log("Cant find window with name " + wndName);
            }
        }

        /// <summary>
        /// Ignores a window already queued to hide. It also ignores a shown window that is still
        /// animating, so that call is lost rather than deferred. Otherwise the flags are set and
        /// the window moves from the showed list to the to-hide list.
        /// </summary>
        public void HideWnd(wqWindow wnd, bool isAnimated = true, bool isReverse = false)
        {
            this.currentWindow = null;
            if (this.toHideWndList.Contains(wnd))
            {
                return;
            }

            // A window that is still queued to show leaves that queue: one that Update has already
            // set active is hidden once its show ends, one still waiting gives back the depth slot
            // that ShowWnd took.
            if (!this.showedWndList.Contains(wnd))
            {
                if (this.toShowWndList.Contains(wnd))
                {
                    this.toShowWndList.Remove(wnd);
                    if (wnd.gameObject.activeSelf)
                    {
                        this.toHideWndList.Add(wnd);
                    }
                    else
                    {
                        this.currWindowLayer -= this.offWindowLayer;
                    }
                }

                return;
            }

            if (wnd.IsAnimatePlaying)
            {
                return;
            }

            wnd.IsAnimated = isAnimated;
            wnd.IsReverse = isReverse && this.isNeedReverseAnims;
            this.showedWndList.Remove(wnd);
            this.toHideWndList.Add(wnd);
        }

        /// <summary>
        /// Unlike the show overload, an unknown name is ignored silently.
        /// </summary>
        public void HideWnd(string wndName, bool isAnimated = true, bool isReverse = false)
        {
            if (this.allWindows.ContainsKey(wndName))
            {
                this.HideWnd(this.allWindows[wndName], isAnimated, isReverse);
            }
        }

        /// <summary>
        /// This does not set IsReverse. currWindowLayer is given back here for each window still
        /// waiting to show, and per window as each hide finishes in Update for the others, queued
        /// ones that Update has already set active among them.
        /// </summary>
        public void HideAll(bool isAnimated = true)
        {
            foreach (wqWindow wnd in this.toShowWndList)
            {
                if (wnd.gameObject.activeSelf && !this.toHideWndList.Contains(wnd))
                {
                    wnd.IsAnimated = isAnimated;
                    this.toHideWndList.Add(wnd);
                }
                else
                {
                    this.currWindowLayer -= this.offWindowLayer;
                }
            }

            this.toShowWndList.Clear();
            // Shown windows are not in the to-hide list, because HideWnd removes them from the
            // showed list when queuing, so they can be appended without a check.
            foreach (wqWindow wnd in this.showedWndList)
            {
                wnd.IsAnimated = isAnimated;
                this.toHideWndList.Add(wnd);
            }

            this.showedWndList.Clear();
        }

        /// <summary>
        /// Compares the target's index in the windows array with that of the most recently shown
        /// window. A higher index hides the old window and shows the new one forward. An equal or
        /// lower index does both in reverse. For example, top index 2 and target 4 go forward,
        /// while target 1 goes reverse. With nothing shown the top index is -1, so any registered
        /// target goes forward. A window not in the array makes the index lookup throw.
        /// </summary>
        public void ChangeWndTo(wqWindow wnd, bool isAnimatedHide = true, bool isAnimatedShow = true, bool showShadow = true)
        {
            int showedWndIndex = -1;
            int targetWndIndex = -1;

            if (this.showedWndList.Count > 0)
            {
                showedWndIndex = this.allWindowsIndex[this.showedWndList[this.showedWndList.Count - 1]];
            }

            targetWndIndex = this.allWindowsIndex[wnd];
            if (targetWndIndex > showedWndIndex)
            {
                if (showedWndIndex != -1)
                {
                    this.HideWnd(this.showedWndList[this.showedWndList.Count - 1], isAnimatedHide, false);
                }

                this.ShowWnd(wnd, isAnimatedShow, false, showShadow);
            }
            else
            {
                this.HideWnd(this.showedWndList[this.showedWndList.Count - 1], isAnimatedHide, true);
                this.ShowWnd(wnd, isAnimatedShow, true, showShadow);
            }
        }

        /// <summary>
        /// An unknown name is ignored without a message.
        /// </summary>
        public void ChangeWndTo(string wndName, bool isAnimatedHide = true, bool isAnimatedShow = true, bool showShadow = true)
        {
            if (this.allWindows.ContainsKey(wndName))
            {
                this.ChangeWndTo(this.allWindows[wndName], isAnimatedHide, isAnimatedShow, showShadow);
            }
        }
    }
}
