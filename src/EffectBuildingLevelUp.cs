/*
 * A one-shot level-up effect. It plays its particle system, checks once per frame until the system
 * stops, then waits two more seconds before Stop lets EffectManager destroy it.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;

    public class EffectBuildingLevelUp : EffectBase
    {

        #region members

        public ParticleSystem particleSys;

        #endregion


        #region methods

        public override void Play()
        {
            base.Play();

            particleSys.Play();

            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            bool isFinish = false;
            while (!isFinish)
            {
                isFinish = true;

                if (particleSys.isPlaying)
                {
                    isFinish = false;
                }

                // Yielding 0 waits one frame. If the particle system loops, it never stops playing
                // and Stop is never reached.
                yield return 0;
            }

            yield return new WaitForSeconds(2f);
            Stop();
        }

        #endregion
    }
}
