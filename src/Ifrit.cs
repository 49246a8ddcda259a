/*
 * A map character that only ever plays left-facing idle clips. Init picks the clip from
 * additionalInfo_2. HideBees places a magic effect below it and stops its particles, and HideIfrit
 * plays one of six sounds at random.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Ifrit : BaseMapObject
    {
        public GameObject bees;
		public tk2dSpriteAnimator animator;

		private double yawn_time = 0;
		private double yawn_condtion = 0;
		private double yawn_plus = 0;
		private float yawn_delay = 0;

		public ParticleSystem beesParticles;

		public override void Init (ObjectType objType)
		{
			base.Init (objType);
            
			Vector3 pos = ObjectPathPoint.PointPosition;
			pos.z = 300;
			// Values 1 to 3 select Troll_idle_left_1 to Troll_idle_left_3. A value of 0 or
			// anything else plays no named clip before the final Play call.
			switch (additionalInfo_2) {
			case 0: 
				break;
			case 1:
					animator.Play("Troll_idle_left_1");
			break;
			case 2:
				animator.Play("Troll_idle_left_2");
				break;
			case 3:
					animator.Play("Troll_idle_left_3");
				break;
			}
			animator.Play();
		}
        public void HideBees()
        {
            Vector3 pos = transform.position;
            pos.y -= 60;
            pos.z -= 10;
				// Placed 60 units below the object and 10 lower in z, before the particles stop.
				EffectManager.I.CreateEffect(EffectType.kEffect_CommonMagic, pos, null, true);
                beesParticles.Stop();
        }
        public void HideIfrit()
        {
            Vector3 pos = transform.position;
            pos.y -= 60;
            pos.z -= 10;
			// The integer overload excludes its upper bound, so rand runs from 0 to 5 and every
			// case below can be reached.
			int rand = Random.RandomRange (0,6);
			switch (rand) {
			case 0:
				AudioManager.I.PlaySound (AudioClipId.ifrit_0);
				break;
			case 1:
				AudioManager.I.PlaySound(AudioClipId.ifrit_1);
				break;
			case 2:
				AudioManager.I.PlaySound(AudioClipId.ifrit_2);
				break;
			case 3:
				AudioManager.I.PlaySound(AudioClipId.ifrit_3);
				break;
			case 4:
				AudioManager.I.PlaySound(AudioClipId.ifrit_4);
				break;
			case 5:
				AudioManager.I.PlaySound(AudioClipId.ifrit_5);
				break;
			}
        }
    }
}
