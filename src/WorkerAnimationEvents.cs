using TimeManagerEngine;
using UnityEngine;

namespace TimeManagerEngine {
	/// <summary>
	/// Receives animation events and passes each tool event to its Worker target, which spawns the
	/// effect. Each event also plays its own sound. The take event only plays a sound.
	/// </summary>
	public class WorkerAnimationEvents : MonoBehaviour {
		public Worker target;
		public void Spawn_PickEffect()
		{
			target.Spawn_PickEffect();
			AudioManager.I.PlaySound(AudioClipId.sound_worker_mine);
		}
		public void Spawn_HummerEffect()
		{
			target.Spawn_HummerEffect();
			AudioManager.I.PlaySound(AudioClipId.sound_worker_build);
		}
		public void Spawn_AxeEffect()
		{
			target.Spawn_AxeEffect();
			AudioManager.I.PlaySound(AudioClipId.sound_worker_cut);
		}
		/// <summary>
		/// Unlike the other three events, this one has no matching Worker method, so no effect is
		/// spawned.
		/// </summary>
		public void Spawn_TakeEffect()
		{
			AudioManager.I.PlaySound(AudioClipId.sound_farming_resources);
		}
	}
}
