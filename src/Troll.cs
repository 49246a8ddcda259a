/*
 * Animates a standing map object on its path point. Init plays a left or right stand clip chosen
 * by additionalInfo_2, and each completed clip queues the next one after a random delay, picking a
 * yawn when the counter reaches its condition. PlayDeathAnim disables interaction, hides the
 * renderer behind a butterflies effect, increments Player.TrollFullCount and schedules
 * destruction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class Troll : BaseMapObject
	{
		public tk2dSpriteAnimator animator;

		/// <summary>
		/// yawn_time grows by yawn_plus for each completed clip and is compared for exact equality
		/// with yawn_condtion.
		/// </summary>
		double yawn_time;
		double yawn_condtion;
		double yawn_plus;
		float yawn_delay;

		[SerializeField]
		private MeshRenderer render;

		string oldanimationname = "Troll_stand_left";


		private readonly Vector3 spriteOffset = new Vector3(0, 0, -50);

		public override void Init (ObjectType objType)
		{
			base.Init(objType);

			var position = objectPathPoint.PointPosition;
			transform.position = position + BaseMoveableObject.WorkersLayer + spriteOffset;

			// Only 0 (left) and 1 (right) select a clip. For other values, PlayNextClip queues
			// nothing either.
			int direction = additionalInfo_2;
			switch (direction)
			{
					case 0:
						oldanimationname = "Troll_stand_left";
						animator.Play("Troll_stand_left");
						break;
					case 1:
						oldanimationname = "Troll_stand_right";
						animator.Play("Troll_stand_right");
					break;
			}

			ChangeAnimationCondition();
			animator.AnimationCompleted += PlayNextClip;
		}

		private void PlayNextClip (tk2dSpriteAnimator _animator, tk2dSpriteAnimationClip _clip)
		{
			
			Debug.Log(" T " + yawn_time + " P " + yawn_plus);

			switch (additionalInfo_2)
			{
					case 0:
						string animname = yawn_time == yawn_condtion ? "Troll_yawn_left" : "Troll_stand_left";
						StartCoroutine(PlayAnimDelay(UnityEngine.Random.Range(0f, yawn_delay), animname));
						Debug.Log(string.Empty + animname);

						break;
					case 1:
						 animname = yawn_time == yawn_condtion ? "Troll_yawn_right" : "Troll_stand_right";
						StartCoroutine(PlayAnimDelay(UnityEngine.Random.Range(0f, yawn_delay), animname));
						Debug.Log(string.Empty + animname);

						break;
			}

			// With step 1.7 and condition 3.4, the counter goes 0, 1.7, 3.4 and then resets, so
			// every third queued clip is a yawn.
			yawn_time = yawn_time != yawn_condtion ? yawn_time + yawn_plus : 0;
		}

		private void ChangeAnimationCondition()
		{
			// Case 1 applies. The delay limit is picked once: up to 5.22 seconds for Obst_Fish,
			// otherwise 0.035 to 0.38 seconds.
			int random = 1;

			switch (random)
			{
					case 0:
						yawn_condtion = 2.4;
						yawn_plus = 0.8;

						if(ObjectType == ObjectType.Obst_Fish)
							yawn_delay = UnityEngine.Random.Range(0f, 5.22f);
						else
							yawn_delay = UnityEngine.Random.Range(0.1f, 0.22f);

						break;
					case 1:
						yawn_condtion = 3.4;
						yawn_plus = 1.7;
						if(ObjectType == ObjectType.Obst_Fish)
							yawn_delay = UnityEngine.Random.Range(0f, 5.22f);
						else
							yawn_delay = UnityEngine.Random.Range(0.035f, 0.38f);
						break;
			}
		}

		public void PlayDeathAnim ()
		{
			GetComponent<Collider>().enabled = false;
			uiItem.enabled = false;
			
			float delay = 2.1f;
		    
			StartCoroutine(DeathEffect(0.1f));
			
			// Only Obst_Stonewall plays a final yawn clip.
			if (ObjectType == ObjectType.Obst_Stonewall)
			{
				int direction = additionalInfo_2;
				switch (direction)
				{
						case 0:
							StartCoroutine(PlayAnimDelay(0,"Troll_yawn_left"));
							break;
						case 1:
							StartCoroutine(PlayAnimDelay(0, "Troll_yawn_right"));
							break;
				}


			}

			
			Player.I.TrollFullCount++;
			Player.I.Save();
			DeInit(true, delay);
		}
		
		/// <summary>
		/// The handler is unsubscribed so no clip callback fires after teardown.
		/// </summary>
		public override bool DeInit (bool destroy, float destroyDelay)
		{
			animator.AnimationCompleted -= PlayNextClip;
			return base.DeInit(destroy, destroyDelay);
		}

		/// <summary>
		/// The object stays in place but invisible until DeInit destroys it.
		/// </summary>
		private IEnumerator DeathEffect(float delay)
		{
			yield return new WaitForSeconds(delay);
			EffectManager.I.CreateEffect(EffectType.kEffect_Butterflies, transform.position, null, true);
			render.enabled = false;
		}

		private IEnumerator PlayAnimDelay(float delay, string clipName)
		{
			yield return new WaitForSeconds(delay);
			animator.Play(clipName);
		}

	}
}
