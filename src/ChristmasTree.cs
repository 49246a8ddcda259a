/*
 * Runs a Christmas tree with four looks set through SetState: an invisible bed, a visible sprout,
 * a plain fir tree and a lit tree. The lit state shows shinwSprite and starts an endless alpha
 * pulse. ShineUp and ShineDown alternate by stopping themselves and starting each other by name.
 * Each state change plays its sound where one is set and rebuilds the collider.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;


    public class ChristmasTree : BaseMapObject
    {
        public enum State
        {
            bed,
            sprout,
            tree,
			enable
        }

        // State
        public State state = State.bed;
		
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
            this.state = newState;
            if (this.state == State.bed)
            {
                spriteObject.SetSprite(objectsAtlas, "garden_bed_1");
                // The bed is fully transparent. Sprout brings alpha back to 1, and later states
                // keep it.
                spriteObject.alpha = 0;
            }
            else if (this.state == State.sprout)
            {
                spriteObject.SetSprite(objectsAtlas, "garden_sprout");
				spriteObject.alpha = 1;
            }
            else if (this.state == State.tree)
            {
                spriteObject.SetSprite(objectsAtlas, "fir_tree_01");
				AudioManager.I.PlaySound(AudioClipId.sound_jack_lantern_build);
            }
			else if (this.state == State.enable)
            {
                spriteObject.SetSprite(objectsAtlas, "fir_tree_02");
				// The glow object is switched on and reset to transparent, so the pulse always
				// starts by fading in.
				this.shinwSprite.gameObject.SetActive(true);
				shinwSprite.alpha = 0;
				// Started by string name so the StopCoroutine("ShineUp") inside the pulse can
				// match it.
				StartCoroutine("ShineUp");
				AudioManager.I.PlaySound(AudioClipId.sound_christmas_tree);
            }
            spriteObject.ForceCreateCollider();
        }
		
		/// <summary>
		/// Fades in at 0.5 alpha per second, about 2 seconds from 0 to 1, then hands over to
		/// ShineDown.
		/// </summary>
		IEnumerator ShineUp()
        {
            while (true)
            {
                if (shinwSprite.alpha < 1.0f)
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

        /// <summary>
        /// Fades out at the same rate until alpha is 0, then starts ShineUp again, so the pulse
        /// never ends on its own.
        /// </summary>
        IEnumerator ShineDown()
        {
            while (true)
            {
                if (shinwSprite.alpha > 0.0f)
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
