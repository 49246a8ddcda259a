/*
 * Plays every assigned particle system and legacy Animation together, and finishes once all of
 * them have stopped, checked once per frame. Both arrays must be assigned. With both arrays empty,
 * the loop ends after one frame and Stop follows at once.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;


    public class EffectDefault : EffectBase
    {
        #region members
        public ParticleSystem[] particleSystems;
        public Animation[] animations;
        #endregion

        #region methods

        public override void Play()
        {
            base.Play();

            foreach (ParticleSystem p in particleSystems)
            {
                p.Play();
            }

            foreach (Animation anim in animations)
            {
                anim.Play();
            }

            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            bool isFinish = false;
            while (!isFinish)
            {
                // Each break only skips the rest of its own array. The animation check still runs
                // after a playing particle system has been found.
                isFinish = true;
                foreach (ParticleSystem particle in particleSystems)
                {
                    if (particle.isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }

                foreach (Animation anim in animations)
                {
                    if (anim.isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }
                yield return 0;
            }

            // Unlike the level-up and finish-level effects, there is no extra wait after
            // everything has stopped.
            Stop();
        }

        #endregion

    }
}
