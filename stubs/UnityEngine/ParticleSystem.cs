// Stand-in for UnityEngine.ParticleSystem (Unity engine): no particles, only the playing state.
// Play starts it (and the particle systems under it, as Unity's default does; Stop likewise); it then plays for
// `duration` seconds of virtual time (the host sets it; 1 s by default), or until Stop when `loop`.
namespace UnityEngine
{
    public class ParticleSystem : MonoBehaviour
    {
        /// <summary>Seconds that one play lasts (set by the host).</summary>
        public float duration = 1f;

        /// <summary>When set, the system plays until Stop.</summary>
        public bool loop;

        /// <summary>Start rotation of new particles in radians (kept only).</summary>
        public float startRotation;

        private bool playing;
        private float playingTime;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            PlaySelf();
            foreach (ParticleSystem system in Children(transform))
            {
                system.PlaySelf();
            }
        }

        public void Stop()
        {
            StopSelf();
            foreach (ParticleSystem system in Children(transform))
            {
                system.StopSelf();
            }
        }

        /// <summary>Removes the particles; there are none, so the playing state is left as it is.</summary>
        public void Clear()
        {
        }

        private static System.Collections.Generic.IEnumerable<ParticleSystem> Children(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                ParticleSystem system = child.GetComponent<ParticleSystem>();
                if (system != null)
                {
                    yield return system;
                }
                foreach (ParticleSystem below in Children(child))
                {
                    yield return below;
                }
            }
        }

        // As in Unity, Play on a system that is already playing goes on without a restart.
        private void PlaySelf()
        {
            if (!playing)
            {
                playing = true;
                playingTime = 0f;
            }
        }

        private void StopSelf()
        {
            playing = false;
            playingTime = 0f;
        }

        private void Update()
        {
            if (!playing || loop)
            {
                return;
            }
            playingTime += Time.deltaTime;
            if (playingTime >= duration)
            {
                StopSelf();
            }
        }
    }
}
