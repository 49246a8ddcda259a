/*
 * Lantern building that starts destroyed when additionalInfo_1 == 1 and lit otherwise. Restore
 * switches it to lit and plays a sound. Whenever it is lit, the glow sprite fades in and out
 * without end through ShineUp and ShineDown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    //Background_Fog_Lantern_Destroyed = additionalInfo_1 == 1
    public class Lantern : BaseBuilding
    {
        public bool isDestroyed = false;
		
        bool isEffectPlaying;

        float effTimeOff = 0.5f;
        public tk2dSprite shinwSprite;
        public override void Init(ObjectType objType)
        {
            // Read from the level data before base.Init runs.
            isDestroyed = additionalInfo_1 == 1;
			base.Init(objType);
			if (!isDestroyed)
			{
				spriteObject.SetSprite(objectsAtlas, "lantern");
				shinwSprite.gameObject.SetActive(true);
				shinwSprite.alpha = 0;
				// The glow starts transparent and fades in at 0.5 alpha per second.
				StartCoroutine("ShineUp");
			}
			else
			{
				spriteObject.SetSprite(objectsAtlas, "lantern_destroyed");
			}
		}

		protected override void Update()
		{
			base.Update();
		}

        void HandleOnFinishEffect()
        {
            isEffectPlaying = false;
        }

        /// <summary>
        /// Each call sets the lit sprite, restarts the glow from alpha 0 and plays the lantern
        /// sound.
        /// </summary>
        public virtual void Restore()
        {
            isDestroyed = false;
            spriteObject.SetSprite(objectsAtlas, "lantern");
			shinwSprite.gameObject.SetActive(true);
			shinwSprite.alpha = 0;
			StartCoroutine("ShineUp");
            AudioManager.I.PlaySound(AudioClipId.sound_lantern);
        }

		/// <summary>
		/// ShineUp and ShineDown work as a pair: each fades the glow to its bound, then stops
		/// itself by name and starts the other.
		/// </summary>
		IEnumerator ShineUp()
		{
			while (true)
			{
                if (shinwSprite.alpha < 1)
				{
					shinwSprite.alpha += 0.5f * Time.deltaTime;
                    yield return new WaitForEndOfFrame();
				}
				else
				{
					StopCoroutine("ShineUp");
					StartCoroutine("ShineDown");
				}
			}
		}

		IEnumerator ShineDown()
		{
			while (true)
			{
                if (shinwSprite.alpha > 0)
				{
					shinwSprite.alpha -= 0.5f * Time.deltaTime;
					yield return new WaitForEndOfFrame();
				}
				else
				{
					StopCoroutine("ShineDown");
					StartCoroutine("ShineUp");
				}
			}
		}
	}
}
