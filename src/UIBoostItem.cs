/*
 * Per-frame view of one boost from BoostsManager. An unavailable boost is greyed out and the
 * component turns itself off. Otherwise the view switches between working, cooling-down and ready
 * visuals, fills the cooldown sprite and moves its line, and shows the remaining work time. When
 * the cooldown ends it spawns an effect and plays a sound, and a click uses the boost.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class UIBoostItem : MonoBehaviour
	{
		public BoostsManager.BoostType boostType;

		public tk2dFilledSprite sprite_foreground;
		public tk2dBaseSprite sprite_background;
		public tk2dBaseSprite sprite_active;
		public tk2dUIProgressBar workTimeProgressBar;
		public tk2dBaseSprite sprite_coolDownLine;

		public float fill_minVal = 0.092f;
		public float fill_maxVal = 0.94f;

		public Vector3 coolDownLine_minPos = new Vector3(0,-69.6f,-0.7f);
		public Vector3 coolDownLine_maxPos = new Vector3(0, 19f, -0.7f);

		Vector3 effectSpawnLocalPos = new Vector3(0f, 30f, -5f);

		/// <summary>
		/// Returns null while the manager has no boost table, and Update then skips that frame.
		/// </summary>
		public BoostsManager.Boost boost { 
			get {
				if (BoostsManager.I.boosts == null)
					return null;
				return BoostsManager.I.boosts[boostType];
			}	
		}

		void Update()
		{
			if (boost == null)
				return;

			if(!boost.isAvailable)
			{
				workTimeProgressBar.gameObject.SetActive(false);
				sprite_active.gameObject.SetActive(false);
				sprite_coolDownLine.gameObject.SetActive(false);
				sprite_background.gameObject.SetActive(true);
				sprite_background.color = new Color(0.5f,0.5f,0.5f);
				sprite_foreground.gameObject.SetActive(false);

				// Disabling the component stops later Update calls, so the greyed look stays until
				// the component is enabled again.
				enabled = false;
				return;
			}

			// The cooldown line is shown only while cooling, so finding it still active once the
			// boost is ready catches that change a single time; the line is hidden just below.
			if (sprite_coolDownLine.gameObject.activeSelf && boost.isReadyToUse)
			{
				// boost ready to use
				OnBoostCooldownComplete();
			}

			sprite_active.gameObject.SetActive(boost.isWorking);
			
			workTimeProgressBar.gameObject.SetActive(boost.isWorking);

			sprite_background.gameObject.SetActive(!boost.isWorking);

			sprite_foreground.gameObject.SetActive(!boost.isWorking);
			sprite_coolDownLine.gameObject.SetActive(!boost.isReadyToUse && !boost.isWorking);
			

			if (!boost.isReadyToUse && !boost.isWorking)
			{
				// delta is the finished share of the cooldown, mapped into the 0.092 to 0.94 fill
				// range: halfway gives 0.5 * 0.848 + 0.092 = 0.516. Near 1 the fill snaps to full.
				float delta = (1f - boost.RemainingCooldownTime / BoostsManager.BoostCooldownTime[boostType]);
				sprite_foreground.fillValue = delta * (fill_maxVal - fill_minVal) + fill_minVal;
				if(Mathf.Approximately(delta,1f))
					sprite_foreground.fillValue = 1f;
				sprite_foreground.Build();
				// The line follows the same delta, from y = -69.6 up to y = 19.
				sprite_coolDownLine.transform.localPosition = delta * (coolDownLine_maxPos - coolDownLine_minPos) + coolDownLine_minPos;
			}

			if (boost.isWorking)
			{
				// The work bar shows the share of work time left, falling from 1 to 0.
				float delta = (boost.remainingWorkTime / BoostsManager.BoostWorkTime[boostType]);
				workTimeProgressBar.Value = delta;
			}
		}

		void OnBoostCooldownComplete()
		{

			EffectManager.I.CreateEffect(EffectType.kEffect_BoostAvailable,
                transform.position + effectSpawnLocalPos, null, true);
            

		

			
			AudioManager.I.PlaySound(AudioClipId.sound_bonus_ready);
		}
		
		void OnClick()
		{
			BoostsManager.I.UseBoost(boostType);
		}
		
	}
}
