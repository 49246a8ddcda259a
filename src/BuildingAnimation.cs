/*
 * Drives a building's looping animation, made of cycle parts that play in order. Play switches
 * objects on and off, hooks the parts' events and starts the first part. Each part's finish starts
 * the next part, and after the last part it wraps back to the first until the pass count reaches
 * repeatCount. Cycle parts are plain serializable objects, so this component's Update ticks every
 * part that is playing, and each part reports back through its event_finished and event_animEvent
 * events. Stop waits delayBeforeStop, then StopImmediately undoes the object toggles, stops every
 * part, detaches the handlers and raises event_finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    public class BuildingAnimation : MonoBehaviour
    {
        /// <summary>
        /// Raised by StopImmediately after everything is reset, with this component as the
        /// argument.
        /// </summary>
        public event Action<BuildingAnimation> event_finished;

        public List<UnityEngine.Object> objectsToEnable;
        public List<UnityEngine.Object> objectsToDisable;
        /// <summary>
        /// Entry n is switched on when pass n finishes, or earlier when a part fires an anim event
        /// during pass n; entries beyond the list length are skipped.
        /// </summary>
        public List<UnityEngine.Object> objectsToEnableAfterRepeat;
        public List<BuildingAnimationCyclePart> cycleParts;

        /// <summary>
        /// Number of full passes before stopping; -1 keeps the cycle repeating until Stop is called
        /// from outside.
        /// </summary>
        public int repeatCount;

        public float delayBeforeStop;

        /// <summary>
        /// Completed passes in the current run, reset by Play and used as the index into
        /// objectsToEnableAfterRepeat.
        /// </summary>
        private int playedCount;

        [ContextMenu("Play")]
        public void Play()
        {
            ToggleObjects(objectsToEnable, true);
            ToggleObjects(objectsToDisable, false);

            playedCount = 0;
            // Handlers are added on each Play and removed in StopImmediately, so the two calls
            // must be paired for each part to hold a single subscription.
            cycleParts.ForEach(a => { a.event_finished += CyclePartFinished; a.event_animEvent += EnableProduction; });
            // With an empty part list nothing plays, and event_finished is raised only by an
            // outside Stop.
            if (cycleParts.Count != 0)
            {
                cycleParts[0].Play();
            }
        }

        public void Stop()
        {
            // The reset is deferred by delayBeforeStop through Schedule, and objects stay in their
            // playing state until it runs.
            Schedule.Action(StopImmediately, delayBeforeStop, true);
        }

        public void StopImmediately()
        {
            ToggleObjects(objectsToEnable, false);
            ToggleObjects(objectsToDisable, true);
            // Also switches off every after-repeat object that was enabled during the run.
            ToggleObjects(objectsToEnableAfterRepeat, false);

            cycleParts.ForEach(a => { a.Stop(); a.event_finished -= CyclePartFinished; a.event_animEvent -= EnableProduction; });

            if (event_finished != null)
            {
                event_finished(this);
            }
        }

        private void CyclePartFinished(BuildingAnimationCyclePart part)
        {
            // Finds the finished part to choose its successor; the last index marks the end of a
            // pass.
            var index = cycleParts.IndexOf(part);

            // Example with three parts and repeatCount 2: parts 0, 1 and 2 play, playedCount
            // becomes 1 and index is set to -1, so part 0 plays again; after the second pass
            // playedCount is 2 and Stop is called instead.
            if (index == cycleParts.Count - 1)
            {
                if (playedCount < objectsToEnableAfterRepeat.Count)
                {
                    ToggleObject(objectsToEnableAfterRepeat[playedCount], true);
                }

                playedCount++;
                if (repeatCount != -1 && playedCount == repeatCount)
                {
                    Stop();
                    // Returning skips starting another part while the delayed stop is pending.
                    return;
                }
                else
                {
                    index = -1;
                }
            }

            // index + 1 is the following part, or part 0 after a wrap.
            var nextPart = cycleParts[index + 1];
            nextPart.Play();
        }

        /// <summary>
        /// Handler for a part's anim event, which is raised on frames with no event text. It
        /// switches on the current pass's after-repeat object early, the same one CyclePartFinished
        /// switches on at the end of the pass.
        /// </summary>
        public void EnableProduction(BuildingAnimationCyclePart part)
        {
            if (playedCount < objectsToEnableAfterRepeat.Count)
            {
                ToggleObject(objectsToEnableAfterRepeat[playedCount], true);
            }
           
        }

        private void ToggleObjects(List<UnityEngine.Object> objects, bool isEnabled)
        {
            objects.ForEach(a => ToggleObject(a, isEnabled));
        }

        /// <summary>
        /// Null entries are skipped. GameObjects are activated or deactivated, particle systems are
        /// played or stopped, and any other object is treated as a Behaviour and has enabled set,
        /// so list entries must be one of these kinds.
        /// </summary>
        public static void ToggleObject(UnityEngine.Object obj, bool isEnabled)
        {
            if (obj == null)
            {
                return;
            }

            if (obj is GameObject)
            {
                (obj as GameObject).SetActive(isEnabled);
            }
            else if (obj is ParticleSystem)
            {
                if (isEnabled)
                {
                    (obj as ParticleSystem).Play();
                }
                else
                {
                    (obj as ParticleSystem).Stop();
                }
            }
            else
            {
                (obj as Behaviour).enabled = isEnabled;
            }
        }

        private void Update()
        {
            // Parts are not MonoBehaviours and get no Update of their own; only parts between Play
            // and Stop are ticked.
            cycleParts.Where(a => a.isPlaying).Do(a => a.Update());
        }
    }

    /// <summary>
    /// One step of the cycle: after its delay it starts its tk2d animators, legacy Animations and
    /// objects, and it reports finished once none of its animations is playing.
    /// </summary>
    [System.Serializable]
    public class BuildingAnimationCyclePart
    {
        public float delay;
        public List<tk2dSpriteAnimator> anims;
        public List<Animation> legacyAnims;
        /// <summary>
        /// Matched to legacyAnims by index; a missing or null clip, or one the Animation does not
        /// hold, makes that Animation play its default clip.
        /// </summary>
        public List<AnimationClip> legacyAnims_clips;
        public List<UnityEngine.Object> objectsToEnable;

        /// <summary>
        /// Named triggers, matched against a frame's event text in HandleAnimationEvent.
        /// </summary>
        public List<ObjectEnabledByTrigger> objectsToEnableByTriggers;


        /// <summary>
        /// True from Play until Stop or Reset, including the delay before the animations start.
        /// </summary>
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Set only once PlayImmediately has run, so Update cannot report a finish during the
        /// delay, when nothing is playing yet.
        /// </summary>
        private bool isStarted;
        private bool isClipFinished;
        private bool isAnimsFinished;

        public event System.Action<BuildingAnimationCyclePart> event_finished;

        public event System.Action<BuildingAnimationCyclePart> event_animEvent;

        [System.Serializable]
        public class ObjectEnabledByTrigger
        {
            public string name;
            public int info_int;
            public UnityEngine.Object obj;
        }

        public void Play()
        {
            isPlaying = true;

            // The start is deferred by the part's delay through Schedule; Stop removes this
            // pending action if it has not yet run.
            Schedule.Action(PlayImmediately, delay, true);
        }

        public void Stop()
        {
            Schedule.RemoveAction(PlayImmediately);
            // Reset then clears the flags and detaches the animator handlers.
            objectsToEnable.ForEach(a => BuildingAnimation.ToggleObject(a, false));
            Reset();
        }

        private void PlayImmediately()
        {
            isStarted = true;

            // The wrap mode is set on the current clip after Play, so each animator plays that
            // clip once and stops, which lets Update detect the end.
            anims.ForEach(a => { a.AnimationCompleted += HandleAnimationFinished; a.AnimationEventTriggered += HandleAnimationEvent; a.Play(); a.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once; });
            for (int i = 0; i < legacyAnims.Count; i++)
            {
                var anim = legacyAnims[i];
                var clip = legacyAnims_clips.Count > i ? legacyAnims_clips[i] : null;
                if (clip != null && anim.GetClip(clip.name) != null)
                {
                    anim.Play(clip.name);
                }
                else
                {
                    anim.Play();
                }
            }

            objectsToEnable.ForEach(a => BuildingAnimation.ToggleObject(a, true));
        }

        private void HandleAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
        }

        private void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int curFrame)
        {
            // Frames with empty event text raise event_animEvent to the owning BuildingAnimation;
            // frames with text look up a trigger of that name.
            var eventInfo = clip.frames[curFrame].eventInfo;
            if (string.IsNullOrEmpty(eventInfo))
            {
                if (event_animEvent != null)
                {
                    event_animEvent(this);
                }
            }
            else
            {
                var trigger = objectsToEnableByTriggers.FirstOrDefault(a => a.name == eventInfo);
                if (trigger != null)
                {
                    // Only particle-system triggers act. Stopping before playing restarts the
                    // effect from its beginning even if it is still running, and other object
                    // kinds are ignored.
                    if (trigger.obj is ParticleSystem)
                    {
                        var particleSystem = trigger.obj as ParticleSystem;
                        particleSystem.Stop();
                        particleSystem.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Stop runs first, so the part is idle before the owner's handler starts the next part,
        /// which is this same part when the list has one entry.
        /// </summary>
        private void Finish()
        {
            Stop();
            if (event_finished != null)
            {
                event_finished(this);
            }
        }

        public void Update()
        {
            // A part that is idle or still in its delay has nothing to check.
            if (!isPlaying || !isStarted)
            {
                return;
            }
            // The part finishes once every tk2d animator and every legacy Animation has stopped;
            // with both lists empty it finishes on the first tick after starting.
            if (!anims.Any(a => a.Playing))
            {
                if (!legacyAnims.Any(a => a.isPlaying))
                {
                    Finish();
                }
            }
        }

        public void Reset()
        {
            isPlaying = false;
            isStarted = false;

            // Detaching here keeps a later PlayImmediately from adding a second subscription.
            anims.ForEach(a => { a.AnimationCompleted -= HandleAnimationFinished; a.AnimationEventTriggered -= HandleAnimationEvent; });
        }
    }
}
