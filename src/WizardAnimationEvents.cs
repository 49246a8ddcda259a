/*
 * Receives animation events and passes them to its Wizard target; the cast event also plays the
 * druid cast sound.
 */
using TimeManagerEngine;
using UnityEngine;

namespace TimeManagerEngine {
	public class WizardAnimationEvents : MonoBehaviour {
		public Wizard target;
		public void SpawnCastEffect()
		{
			target.SpawnCastEffect();
			AudioManager.I.PlaySound(AudioClipId.sound_druid_cast);
		}
		public void CastEffectEnded()
		{
			target.CastEffectEnded();
		}
	}
}
