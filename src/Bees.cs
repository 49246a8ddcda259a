using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Swarm over the beehives with the same additionalInfo_2; it goes away when they are
    /// restored.
    /// </summary>
    public class Bees : BaseMapObject
    {
        public ParticleSystem beesParticles;

        /// <summary>
        /// Effect is spawned 60 units below and 10 nearer in z than the object, and the particles
        /// are stopped.
        /// </summary>
        public void HideBees()
        {
            Vector3 pos = transform.position;
            pos.y -= 60;
            pos.z -= 10;
            EffectManager.I.CreateEffect(EffectType.kEffect_CommonMagic, pos, null, true);
            beesParticles.Stop();
        }
    }
}
