/*
 * Drives an enemy that walks its assigned route, grabs a resource it touches and carries it back
 * to its spawn point. Start copies the route and starts RunToNextPoint. That coroutine waits out
 * each point's delay, picks the next index and passes RestartRunToNextPoint to StartRunToObject as
 * the arrival callback, so the route advances one leg per arrival. GremlinCollider triggers
 * TakeResource, which after a short delay parents the resource under the gremlin and heads home,
 * where DeInit destroys it. PrepareForFireman and FiremanReached freeze the walk, and
 * RunToSpawnPoint then pays out the carried resource through DropResource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{
	public class Gremlin : BaseMoveableObject
	{
		#region animationConstants

		const string kRunAnimationName = "Run";
		const string kIdleAnimationName = "Idle";
		const string kPickUpAnimationName = "PickUp";
		const string kReturnToSpawnAnimationName = "ReturnToSpawn";

		#endregion

		/// <summary>
		/// Number of end-of-route reversals allowed before the gremlin leaves: with 1 it walks
		/// forward to the end, back to the start, and then heads for its spawn point.
		/// </summary>
		const int kPassCount = 1;

		public EnemyManager.EnemyInfo info;

		public GremlinCollider aCollider;

		/// <summary>
		/// Step added to curPathPointInd for each leg: +1 walks forward, and -1 walks back after a
		/// reversal.
		/// </summary>
		int pathDeltaInd = 1;

		public int curPathPointInd = 0;

		public List<EnemyManager.EnemyPathPoint> pathPoints;

		public tk2dBaseSprite m_ResourceIcon;

		int m_CurrentPassCount = 0;


		AudioSource m_GremlinAudio;

        protected override void Start ()
		{
			m_GremlinAudio = GetComponent<AudioSource> ();
			HandleOnSoundsVolumeChanged ();
			m_ResourceIcon.gameObject.SetActive (false);

            base.Start();
			// A copy, because one-shot points are removed from this list while info.path keeps the
			// full route for the trip home.
			pathPoints = new List<EnemyManager.EnemyPathPoint>(info.path.points);
			curPathPointInd = 0;
			Vector3 pos = pathPoints [0].point.PointPosition;
			pos.z = BaseMoveableObject.WorkersLayer.z;
		    
			SetPosition(pos);

			RestartRunToNextPoint ();
			AppTimer.I.event_GameTimeScaleChanged += HandleGameTimeScaleChanged;

			fakeWorkPoint.visualPoint.parent = modelTransfrom;
			fakeWorkPoint.visualPoint.localPosition = new Vector3 (0, 0, 80);
		}

		void OnEnable()
		{
            uiItem.OnClick += HandleOnClick;
			Player.I.event_sound_volume_changed += HandleOnSoundsVolumeChanged;
		}

        void OnDisable()
        {
            uiItem.OnClick -= HandleOnClick;
			Player.I.event_sound_volume_changed -= HandleOnSoundsVolumeChanged;
		}

        void OnDestroy()
        {
            if (ActionsQueueManager.Inited)
            {
                ActionsQueueManager.I.RemoveAction(ActionType.Act_Obj_Demolish, this);
            }
            if (AppTimer.Inited)
            {
                AppTimer.I.event_GameTimeScaleChanged -= HandleGameTimeScaleChanged;
            }
        }

		public void HandleOnSoundsVolumeChanged()
		{
			m_GremlinAudio.volume = Player.I.SoundVolume / 100f;
		}

        void HandleOnClick()
        {
            GameLogicManager.I.SelectObject(this);
        }
		
		protected override void OnPathPointChanged()
		{
			base.OnPathPointChanged();
		}

		IEnumerator coroutine_RunToNextPoint;
		bool isWaitingForFireman = false;
		/// <summary>
		/// Serves as the arrival callback of every leg. It does nothing once a fireman has claimed
		/// the gremlin, and it stops any earlier run coroutine so only one drives movement.
		/// </summary>
		void RestartRunToNextPoint()
		{
			if (isWaitingForFireman)
			{
				return;
			}

			if (coroutine_RunToNextPoint != null)
			{
				StopCoroutine(coroutine_RunToNextPoint);
			}
			coroutine_RunToNextPoint = RunToNextPoint ();
			StartCoroutine (coroutine_RunToNextPoint);
		}

		IEnumerator RunToNextPoint()
		{
			// A one-point route has nowhere to go, so the run animation plays in place and no leg
			// starts.
			if (pathPoints.Count == 1)
			{
				this.PlayAnimation (ActionType.Act_None, kRunAnimationName);
				yield break;
			}
			if (pathPoints [curPathPointInd].delay != 0)
			{
				this.PlayAnimation (ActionType.Act_None, kRunAnimationName);
				yield return new WaitForSeconds (pathPoints [curPathPointInd].delay);
			}
			// Holds here during a pick-up or fireman pause; a fireman may claim the gremlin during
			// this wait, which is checked just below.
			while (this.isRunPaused)//wait for objects removal
			{
				yield return new WaitForFixedUpdate ();
			}
			if (isWaitingForFireman)
			{
				yield break;
			}
			PathPoint curPoint = pathPoints [curPathPointInd].point;
			if (pathPoints[curPathPointInd].isOneShot)
			{
				pathPoints.RemoveAt (curPathPointInd);
			}
			else
			{
				curPathPointInd += pathDeltaInd;
			}
			// On a closed route whose last point repeats the first, stepping past the end wraps to
			// index 1, and the reversal check below then does not fire.
			if (curPathPointInd == pathPoints.Count && pathPoints [pathPoints.Count - 1].point == pathPoints [0].point)
			{
				curPathPointInd = 1;
			}
			// Ping-pong at either end. With 4 points walking forward, the index reaches 4, the
			// step becomes -1 and the index becomes 4 - 2 = 2. Walking back, the index reaches -1
			// and becomes -1 + 2 = 1.
			if ((curPathPointInd == pathPoints.Count && pathDeltaInd == 1) || (curPathPointInd == -1 && pathDeltaInd == -1))//whem got to the end of the path
			{
				pathDeltaInd *= -1;
				curPathPointInd += pathDeltaInd * 2;
				m_CurrentPassCount++;
				if (m_CurrentPassCount > kPassCount)
				{
					if (coroutine_RunToNextPoint != null)
					{
						StopCoroutine(coroutine_RunToNextPoint);
					}
					RunToSpawnPoint();
					yield break;
				}
			}
			PathPoint nextPoint = pathPoints [curPathPointInd].point;

			this.ObjectPathPoint = curPoint;
			curPath = GetPathToPoint(nextPoint);
			StartRunToObject (RestartRunToNextPoint, curPath, null);
		}


		public bool m_IsResourcePickUp = false;

		public void PrepareForFireman()
		{
			isWaitingForFireman = true;
			if (coroutine_RunToNextPoint != null)
			{
				StopCoroutine(coroutine_RunToNextPoint);
			}
			PlayAnimation (ActionType.Act_None, kIdleAnimationName);
			isRunPaused = true;
			// If the pick-up delay is still running, the resource is re-enabled and released so it
			// stays on the map.
			if (IsHaveResource && m_IsResourcePickUp)
			{
				m_CurrentResource.GetComponent<Collider> ().enabled = true;
				m_CurrentResource = null;
            }
		}

		public void FiremanReached(Fireman fireman)
		{
			isWaitingForFireman = true;
			if (coroutine_RunToNextPoint != null)
			{
				StopCoroutine(coroutine_RunToNextPoint);
			}
			isRunPaused = true;
			PlayAnimation (ActionType.Act_None, kIdleAnimationName);

			fireman.OnGremlinReached(this);
			// Colliders are turned off so the gremlin takes no further resources and cannot be
			// clicked.
			aCollider.enabled = false;
			uiItem.GetComponent<Collider>().enabled = false;
			LookAt(fireman.transform.position);
		}

		public void RunToSpawnPoint()
		{
			if (isWaitingForFireman)
			{
				DropResource ();
			}
			isRunPaused = false;
			aCollider.gameObject.SetActive (false);
			uiItem.gameObject.SetActive (false);
			// Heads for the first point of the full route in info, not the trimmed copy, and
			// deinitialises on arrival.
			curPath = GetPathToPoint (info.path.points [0].point);
			StartRunToObject (()=>{DeInit(true, 0.1f);}, curPath, null);
			animator.Play (kReturnToSpawnAnimationName);
		}

		protected int prevAnimNameHash = -1;
		protected float prevAnimTime = 0f;

		void HandleGameTimeScaleChanged (float val)
		{
			if (animator == null)
			{
				return;
			}
			// At time scale zero the current state and its normalized time are saved and Idle is
			// shown; the next non-zero scale resumes that state, and -1 means nothing is saved.
			if (Mathf.Approximately (val, 0f))
			{
				prevAnimNameHash = animator.GetCurrentAnimatorStateInfo (0).fullPathHash;
				prevAnimTime = animator.GetCurrentAnimatorStateInfo (0).normalizedTime;
				animator.Play (kIdleAnimationName);
			}
			else if (prevAnimNameHash != -1)
			{
				animator.Play (prevAnimNameHash, 0, prevAnimTime);
				prevAnimNameHash = -1;
				prevAnimTime = 0;
			}
		}

		public override bool DeInit(bool destroy,float destroyDelay)
		{
			DestroyResource();
			// The base teardown always gets a 2-second delay, whatever destroyDelay was passed.
			bool res = base.DeInit(destroy,2f);
			EnemyManager.I.HandleEnemyDestroyed(this, isWaitingForFireman);
			gameObject.SetActive(false);
            return res;
        }

		#region resource_transfer

		public Obstacle m_CurrentResource = null;

		public bool IsHaveResource
		{
			get
			{
				return m_CurrentResource != null;
			}
		}

		/// <summary>
		/// Cleared for good by DropResource, so a gremlin that has paid out never takes another
		/// resource.
		/// </summary>
		public bool m_IsCanTakeResource = true;

		public bool IsCanTakeResource
		{
			get
			{
				return !IsHaveResource && m_IsCanTakeResource;
			}
		}


		public void TakeResource(Obstacle _resource)
		{
			if (!IsCanTakeResource)
			{
				return;
			}
			m_CurrentResource = _resource;
			m_CurrentResource.GetComponent<Collider> ().enabled = false;
			isRunPaused = true;
			PlayAnimation (ActionType.Act_None, kPickUpAnimationName);
			HandleOnSoundsVolumeChanged ();
			m_GremlinAudio.Play ();
			// Marks the pick-up as in progress until PickUpResource runs; DropResource and
			// PrepareForFireman both check this flag.
			m_IsResourcePickUp = true;
			StartCoroutine (RunToSpawnDelay ());
		}

		IEnumerator RunToSpawnDelay()
		{
			yield return new WaitForSeconds (0.9f);
			PickUpResource ();
            // If a fireman arrives during the delay, the resource is paid out and the gremlin
            // stays where it is.
            if (isWaitingForFireman)
            {
                DropResource();
                yield break;
            }
            isRunPaused = false;
			curPath = GetPathToPoint (info.path.points [0].point);
			StartRunToObject (() => {DeInit(true, 14.1f);}, curPath, null);
			animator.Play (kReturnToSpawnAnimationName);
		}

		public void PickUpResource()
		{
			if (m_CurrentResource == null)
			{
				return;
			}
			m_CurrentResource.gameObject.SetActive (false);
			m_CurrentResource.gameObject.transform.parent = this.gameObject.transform;
			m_CurrentResource.gameObject.transform.localPosition = Vector3.zero;
			m_ResourceIcon.gameObject.SetActive (true);
			m_ResourceIcon.SetSprite (m_CurrentResource.spriteObject.CurrentSprite.name);
			isRunPaused = false;
			m_IsResourcePickUp = false;
		}

		void DropResource()
		{
            if (m_IsResourcePickUp)
            {
                return;
            }
			if (!IsHaveResource)
			{
				return;
			}
			ResourcesAmount rAmount = new ResourcesAmount ();
			// Resources made by an altar pay the altar reward for their own type; all others pay
			// their creator's production reward.
			if (m_CurrentResource.creator == ObjectType.Obj_Altar)
			{
				rAmount.AddResources (ObjectsDataManager.I.GetAltarReward (m_CurrentResource.ObjectType));
			}
			else
			{
				rAmount.AddResources (ObjectsDataManager.I.GetReward (m_CurrentResource.creator, ActionType.Act_Res_Product));
			}
			m_IsCanTakeResource = false;
			m_ResourceIcon.gameObject.SetActive (false);
			Player.I.AddResources (rAmount, transform.position);

            DestroyResource();
        }

		void DestroyResource()
		{
			if (!IsHaveResource)
			{
				return;
			}
			m_CurrentResource.DeInit(true);
			m_CurrentResource = null;
		}

		#endregion

	}
}
