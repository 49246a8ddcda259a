// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (Unity engine): nothing is heard.
// A clip is a name and a length (set by the host); an AudioSource plays its clip for that many
// seconds of virtual time, or until Stop when `loop` is set.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /// <summary>Seconds that the clip lasts (read-only in Unity; the host sets it here).</summary>
        public float length { get; set; }
    }

    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        private bool playing;
        private bool paused;
        private float playingTime;

        /// <summary>True while the clip plays; false while paused.</summary>
        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        /// <summary>Starts the clip from its beginning; nothing plays without a clip.</summary>
        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            paused = false;
            playingTime = 0f;
        }

        public void Pause()
        {
            if (playing)
            {
                paused = true;
            }
        }

        public void UnPause()
        {
            paused = false;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            playingTime = 0f;
        }

        private void Update()
        {
            if (!playing || paused)
            {
                return;
            }
            if (clip == null)
            {
                Stop();
                return;
            }
            playingTime += Time.deltaTime;
            if (playingTime >= clip.length)
            {
                if (loop)
                {
                    playingTime = clip.length > 0f ? playingTime % clip.length : 0f;
                }
                else
                {
                    Stop();
                }
            }
        }
    }

    /// <summary>The listener of the scene; it hears nothing.</summary>
    public class AudioListener : Behaviour
    {
    }
}
