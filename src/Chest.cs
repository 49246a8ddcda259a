/*
 * Drives a clickable chest that patrols back and forth along the points of its enemy info. At each
 * point it waits out the point's delay, then runs to the next point, and the end of each run
 * restarts the loop. After passing the end of its patrol more than once, it runs back to its first
 * point and removes itself. It dies once it has been clicked enough times, and its chest sound
 * loops, pausing and resuming with game time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    public class Chest : BaseMoveableObject
    {
        public EnemyManager.EnemyInfo info;
		public int curPathPointInd;
		
		List<EnemyManager.EnemyPathPoint> pathPoints;
		/// <summary>
		/// Step through pathPoints: +1 walks forward and -1 walks back; it flips at each end of an
		/// open path.
		/// </summary>
		private int pathDeltaInd = 1;
        /// <summary>
        /// Number of times the patrol has turned around at an end; it is compared with kPassCount.
        /// </summary>
        private int m_CurrentPassCount;
        private AudioSource m_ChestSource;

        [Header("Chest Fields")]
        [SerializeField]
        private uint m_DeadClickCount = 3;

        private const string kDeadTriggerName = "Dead";
        private const string kBlinkBoolName = "Blink";
        private const int kPassCount = 1;

        private int m_ClickCount;
        
        private Coroutine m_CurrentBlinkRoutine;

        protected override void Start()
		{
            m_ChestSource = GetComponent<AudioSource>();
			base.Start();
			
			// A working copy, so one-shot points can be removed without touching info.path, which
			// RunToSpawnPoint still uses.
			pathPoints = new List<EnemyManager.EnemyPathPoint>(info.path.points);
			
			curPathPointInd = 0;
			
			if (pathPoints.Count > 0)
			{
				Vector3 startPos = pathPoints[0].point.PointPosition;
				startPos.z = WorkersLayer.z;
				SetPosition(startPos);
			}

            // Starts the path loop; every completed run calls RestartRunToNextPoint again to go on
            // to the next point.
            RestartRunToNextPoint();
        }

        /// <summary>
        /// Loops the chest sound by restarting it whenever it stops, refreshing the volume first;
        /// while game time is stopped it is left paused.
        /// </summary>
        void Update()
        {
            if (m_ChestSource.isPlaying || AppTimer.I.gameTimeScale == 0) return;
            HandleOnSoundsVolumeChanged();
            m_ChestSource.Play();
        }
		
        void OnEnable()
        {
            uiItem.OnClick += HandleOnClick;
            Player.I.event_sound_volume_changed += HandleOnSoundsVolumeChanged;
            AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;
        }

        void OnDisable()
        {
            uiItem.OnClick -= HandleOnClick;
            Player.I.event_sound_volume_changed -= HandleOnSoundsVolumeChanged;
            AppTimer.I.event_GameTimeScaleChanged -= HandleGameTimeScaleChanged;

            // Reports the chest as gone only while an EnemyManager instance exists.
            if (wqLocalSingletonBehaviour<EnemyManager>.Inited)
            {
                EnemyManager.I.HandleEnemyDestroyed(this, false);
            }
        }


        public void HandleOnSoundsVolumeChanged()
        {
            m_ChestSource.volume = Player.I.SoundVolume / 100f;
        }

        public void HandleOnTimeScale(float scale)
        {
            if (scale == 0)
            {
                m_ChestSource.Pause();
            }
            else
            {
                m_ChestSource.UnPause();
            }
        }
		
        /// <summary>
        /// Each call replaces the patrol step in progress; this is the callback of every patrol
        /// run.
        /// </summary>
        private void RestartRunToNextPoint()
        {
            if (coroutine_RunToNextPoint != null) { StopCoroutine(coroutine_RunToNextPoint); }
            coroutine_RunToNextPoint = RunToNextPoint();
            StartCoroutine(coroutine_RunToNextPoint);
		}

		
		protected override void OnPathPointChanged()
		{
			base.OnPathPointChanged();
		}
		
		IEnumerator coroutine_RunToNextPoint;
        private IEnumerator RunToNextPoint()
        {
            if (pathPoints.Count <= 0)
            {
                yield break;
            }

            // A single point leaves nowhere to go, so the chest only plays its Act_None clip and
            // stays put.
            if (pathPoints.Count == 1)
            {
                PlayAnimation(ActionType.Act_None);
                yield break;
            }

            // жидаем задержку перед началом движения на следующую точку
            if (pathPoints[curPathPointInd].delay != 0)
            {
                PlayAnimation(ActionType.Act_None);
                yield return new WaitForSeconds(pathPoints[curPathPointInd].delay);
            }

            // бродимся по точкам определенным в info, пока не получим precessCount
            while (isRunPaused)
            {
                // Paused chests wait here, checking once per fixed step, before choosing the next
                // leg.
                yield return new WaitForFixedUpdate();
            }

            PathPoint curPoint = pathPoints[curPathPointInd].point;

            // итерируем координаты точек
            if (pathPoints[curPathPointInd].isOneShot == true)
            {
                // Removing a one-shot point leaves the index on the element that followed it, so
                // it is never visited again on later passes.
                pathPoints.RemoveAt(curPathPointInd);
            }
            else
            {
                curPathPointInd += pathDeltaInd;
            }


            if (curPathPointInd == pathPoints.Count)
            {
                // When the last point equals the first, the path is a closed loop: the index goes
                // back to 1, so points [A,B,C,A] continue A→B around instead of reversing.
                if (pathPoints[pathPoints.Count - 1].point == pathPoints[0].point)
                {
                    curPathPointInd = 1;
                }
            }

            // An end of an open path turns the patrol around and steps back two places, so the end
            // point is not repeated; for example, with [A,B,C] at index 3 the step becomes -1 and
            // the index becomes 1 (B).
            if (curPathPointInd == pathPoints.Count && pathDeltaInd == 1 ||
                curPathPointInd == -1 && pathDeltaInd == -1)
            {
                pathDeltaInd *= -1;
                curPathPointInd += pathDeltaInd * 2;
                m_CurrentPassCount++;

                // kPassCount is 1, so the first turn continues the patrol and the second sends the
                // chest home.
                if (m_CurrentPassCount > kPassCount)
                {
                    if (coroutine_RunToNextPoint != null) { StopCoroutine(coroutine_RunToNextPoint); }
                    RunToSpawnPoint();
                    yield break;
                }
            }

            // The chest is registered at the point it just left, so GetPathToPoint routes from
            // there to the next point.
            PathPoint nextPoint = pathPoints[curPathPointInd].point;
            ObjectPathPoint = curPoint;
            curPath = GetPathToPoint(nextPoint);
            StartRunToObject(RestartRunToNextPoint, curPath, null);
        }

        public void RunToSpawnPoint()
        {
            isRunPaused = false;
            uiItem.gameObject.SetActive(false);
            // The UI item is hidden so the chest can no longer be clicked; it heads for the first
            // point of the original path and is removed 0.1 s after it arrives.
            curPath = GetPathToPoint(info.path.points[0].point);
            StartRunToObject(() =>
            {
                DeInit(true, 0.1f);
            }, curPath, null);
        }

        protected int prevAnimNameHash = -1;
        protected float prevAnimTime;

        /// <summary>
        /// On a zero time scale the chest shows idle and remembers its clip and time, then resumes
        /// from them when time runs again.
        /// </summary>
        private void HandleGameTimeScaleChanged(float val)
        {
            if (animator == null) { return; }

            if (Mathf.Approximately(val, 0f))
            {
                prevAnimNameHash = animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
                prevAnimTime = animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
                animator.Play("idle");
            }
            else
            {
                if (prevAnimNameHash != -1)
                {
                    // The saved clip is resumed only once; the hash goes back to -1 so a second
                    // resume does nothing.
                    animator.Play(prevAnimNameHash, 0, prevAnimTime);
                    prevAnimNameHash = -1;
                    prevAnimTime = 0f;
                }
            }
        }

        void HandleOnClick()
        {
            m_ClickCount++;

            if (m_CurrentBlinkRoutine != null)
            {
                StopCoroutine(m_CurrentBlinkRoutine);
            }

            m_CurrentBlinkRoutine = StartCoroutine(BlinkRoutine());

            // Every click restarts the blink. A count above m_DeadClickCount - 1 (the 3rd click
            // with the default) fires the Dead trigger, and earlier clicks only play the click
            // sound.
            if (m_ClickCount > m_DeadClickCount - 1)
            {
                animator.SetTrigger(kDeadTriggerName);
            }
            else
            {
                AudioManager.I.PlaySound(AudioClipId.sound_chest_click, 0f);
            }
        }

        IEnumerator BlinkRoutine()
        {
            // Blink is true for a single frame, giving the animator a one-frame pulse.
            animator.SetBool(kBlinkBoolName, true);
            yield return null;
            animator.SetBool(kBlinkBoolName, false);
        }

        public void OnDead()
        {
            AudioManager.I.PlaySound(AudioClipId.sound_chest_die, 0f);
            ResourcesAmount resource = new ResourcesAmount();
            // Unity's integer Random.Range excludes the maximum, so each resource is 3 to 6.
            resource.food = Random.Range(3, 7);
            resource.gem = Random.Range(3, 7);
            resource.stone = Random.Range(3, 7);
            resource.wood = Random.Range(3, 7);

            Player.I.AddResources(resource, gameObject.transform.position);
            DeInit(true, 0f);
        }
    }
}
