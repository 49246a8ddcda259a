/*
 * The level-finish effect starts all of its particle systems and checks each frame until none is
 * playing. It then waits three seconds before Stop.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections;

    public class EffectFinishLevel : EffectBase
    {
        #region members
        public ParticleSystem[] particleSystems;
        #endregion


        #region methods
        public override void Play()
        {
            base.Play();

            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].Play();
            }

            StartCoroutine(EI_Playing());
        }

        IEnumerator EI_Playing()
        {
            bool isFinish = false;
            while (!isFinish)
            {
                isFinish = true;
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    if (particleSystems[i].isPlaying)
                    {
                        isFinish = false;
                        break;
                    }
                }
                yield return 0;
            }
            // The three-second tail keeps IsPlaying true, so EffectManager leaves the object alone
            // until the tail is over.
            yield return new WaitForSeconds(3f);
            Stop();
        }

        #endregion

    }
}
