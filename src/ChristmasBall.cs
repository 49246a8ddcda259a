/*
 * Runs a garden object with three looks set through SetState: an invisible bed (alpha 0), a
 * visible sprout and a toy that plays a sound. Each state change rebuilds the collider. ShineUp
 * and ShineDown pulse shinwSprite's alpha by handing off to each other by name.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;


    public class ChristmasBall : BaseMapObject
    {
        public enum State
        {
            bed,
            sprout,
            tree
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
                // The bed is made fully transparent. Sprout restores alpha to 1.
                spriteObject.alpha = 0;
            }
            else if (this.state == State.sprout)
            {
                spriteObject.SetSprite(objectsAtlas, "garden_sprout");
				spriteObject.alpha = 1;
            }
            else if (this.state == State.tree)
            {
                // Tree does not set alpha, so it stays 1 after sprout but stays 0 when reached
                // straight from bed.
                spriteObject.SetSprite(objectsAtlas, "toy");
				AudioManager.I.PlaySound(AudioClipId.sound_christmas_toy);
            }
            spriteObject.ForceCreateCollider();
        }

       
        /// <summary>
        /// Raises alpha by 0.5 per second, about 2 seconds from 0 to 1. StopCoroutine by string
        /// only stops coroutines that were started by string name.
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
        /// Lowers alpha at the same rate until it reaches 0, then hands back to ShineUp.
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
