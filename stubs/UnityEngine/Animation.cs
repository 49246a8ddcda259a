// Stand-in for UnityEngine.Animation and UnityEngine.AnimationClip (Unity engine, legacy animation):
// the host adds clips with a name and a length; playing one lasts `length` seconds of virtual time,
// then isPlaying turns false. Nothing is sampled or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An animation clip as data: its name and its length in seconds (set by the host).</summary>
    public class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        /// <summary>Seconds that one play of the clip lasts (read-only in Unity; the host sets it here).</summary>
        public float length { get; set; }
    }

    /// <summary>
    /// Legacy animation component. Plays one clip at a time; Update advances it by Time.deltaTime
    /// until the clip's length is reached.
    /// </summary>
    public class Animation : MonoBehaviour
    {
        /// <summary>The default clip, played by Play() and by playAutomatically.</summary>
        public AnimationClip clip;

        public bool playAutomatically = true;

        private List<string> clipNames = new List<string>();
        private List<AnimationClip> clips = new List<AnimationClip>();
        private string playingName;
        private AnimationClip playingClip;
        private float playingTime;
        private bool playedOnce;

        public bool isPlaying
        {
            get { return playingClip != null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            int index = clipNames.IndexOf(newName);
            if (index >= 0)
            {
                clips[index] = clip;
            }
            else
            {
                clipNames.Add(newName);
                clips.Add(clip);
            }
        }

        public AnimationClip GetClip(string name)
        {
            int index = clipNames.IndexOf(name);
            return index >= 0 ? clips[index] : null;
        }

        /// <summary>Plays the default clip; false when there is none.</summary>
        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            int index = clips.IndexOf(clip);
            return BeginClip(index >= 0 ? clipNames[index] : clip.name, clip);
        }

        /// <summary>Plays the clip added under that name; false (and a warning) when there is none.</summary>
        public bool Play(string animation)
        {
            AnimationClip found = GetClip(animation);
            if (found == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            return BeginClip(animation, found);
        }

        public void Stop()
        {
            playingClip = null;
            playingName = null;
            playingTime = 0f;
        }

        // As in Unity, playing the clip that is already playing does not rewind it.
        private bool BeginClip(string name, AnimationClip found)
        {
            playedOnce = true;
            if (playingClip == found && playingName == name)
            {
                return true;
            }
            playingName = name;
            playingClip = found;
            playingTime = 0f;
            return true;
        }

        private void OnEnable()
        {
            if (playAutomatically && clip != null)
            {
                Play();
            }
        }

        private void Start()
        {
            // The host may set the default clip after AddComponent, when OnEnable has already run.
            if (playAutomatically && clip != null && !playedOnce)
            {
                Play();
            }
        }

        private void Update()
        {
            if (playingClip == null)
            {
                return;
            }
            playingTime += Time.deltaTime;
            if (playingTime >= playingClip.length)
            {
                Stop();
            }
        }
    }
}
