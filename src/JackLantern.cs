/*
 * Moves a pumpkin object through four visual stages set by SetState: an invisible bed, a visible
 * sprout, a pumpkin with a build sound, and a lit stage whose glow sprite pulses without end. Init
 * always starts it at the bed stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
	public class JackLantern : BaseMapObject
    {
        public enum State
        {
            bed, 
            sprout, 
            tree,
            enable,
        }

        public State state;
        public int treeNum;
        public GameObject bed;
        public tk2dSprite shinwSprite;
        public override void Init(ObjectType objType)
        {
			base.Init(objType);

            SetState(State.bed);
		}

        public void SetState(State newState)
        {
            state = newState;

            if (state == State.bed)
            {
                spriteObject.SetSprite(objectsAtlas, "garden_bed_1");
                // The bed stage is transparent; the sprout stage sets alpha back to 1, and later
                // stages keep that value.
                spriteObject.alpha = 0;
            }
            else if (state == State.sprout)
            {
                spriteObject.SetSprite(objectsAtlas, "garden_sprout");
                spriteObject.alpha = 1;
            }
            else if (state == State.tree)
            {
                spriteObject.SetSprite(objectsAtlas, "icon_pumpkin");
                AudioManager.I.PlaySound(AudioClipId.sound_jack_lantern_build);
            }
            else if (state == State.enable)
            {
                shinwSprite.gameObject.SetActive(true);
                shinwSprite.alpha = 0;
                // The glow starts at alpha 0 so that it fades in.
                StartCoroutine("ShineUp");
                AudioManager.I.PlaySound(AudioClipId.sound_jack_lantern_enable);
            }

            // Rebuilds the collider after every change so it fits the new sprite.
            spriteObject.ForceCreateCollider();
        }

		/// <summary>
		/// Raises alpha by 0.5 per second, so going from 0 to 1 takes about two seconds. It then
		/// hands off by name to ShineDown, which does the reverse and hands back.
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
