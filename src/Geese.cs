/*
 * A map character that picks an idle animation from two info values during Init. HideBees places a
 * magic effect below it and stops its particle system, and Hide plays an angry sound.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Geese : BaseMapObject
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
			// additionalInfo_2 picks clip set 1 to 3, and a positive additionalInfo_1 picks the
			// right-facing clip. For example, 2 with -1 plays Troll_idle_left_2. A value of 0 or
			// anything else plays no named clip, so only the final Play call runs.
			switch (additionalInfo_2) {
			case 0: 
				break;
			case 1:
				if (additionalInfo_1 > 0) {
					animator.Play("Troll_idle_right_1");
				} else {
					animator.Play("Troll_idle_left_1");
				}
			break;
			case 2:
				if (additionalInfo_1 > 0) {
				animator.Play("Troll_idle_right_2");
			} else {
				animator.Play("Troll_idle_left_2");
			}
				break;
			case 3:
				if (additionalInfo_1 > 0) {
					animator.Play("Troll_idle_right_3");
				} else {
					animator.Play("Troll_idle_left_3");
				}
				break;
			}
			animator.Play();
		}
        public void HideBees()
        {
            Vector3 pos = transform.position;
            pos.y -= 60;
            pos.z -= 10;
				// The effect is placed 60 units below the object and 10 lower in z, and then the
				// particles stop.
				EffectManager.I.CreateEffect(EffectType.kEffect_CommonMagic, pos, null, true);
                beesParticles.Stop();
        }
        public void Hide()
        {
			Vector3 pos = transform.position;
			pos.y -= 60;
			pos.z -= 10;
			AudioManager.I.PlaySound(AudioClipId.angry_guse,0);
		}
    }
}
