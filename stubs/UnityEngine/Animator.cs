// Stand-in for UnityEngine.Animator, AnimatorStateInfo, RuntimeAnimatorController and
// AnimationEvent (Unity engine, Mecanim): one base layer whose states (name, length, loop, events)
// and transitions (on a trigger, on a bool, or at the end of a state) the host gives as data.
// Update advances the current state by Time.deltaTime * speed, sends the events whose time is
// crossed to the Animator's own GameObject with SendMessage, then takes the first transition whose
// condition holds. Nothing is sampled or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An event at a time of a state; delivered with SendMessage(functionName[, stringParameter]).</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    /// <summary>
    /// The animator controller as data that the host builds:
    /// AddState(name, length, loop, events...), AddTransition(from or null for any state, to,
    /// trigger, boolName, boolValue), defaultState (else the first state added).
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal class State
        {
            public string name;
            public float length;
            public bool loop;
            public AnimationEvent[] events;
            public int fullPathHash;
        }

        internal class Transition
        {
            public string from;
            public string to;
            public string trigger;
            public string boolName;
            public bool boolValue;
        }

        internal readonly List<State> states = new List<State>();
        internal readonly List<Transition> transitions = new List<Transition>();

        /// <summary>The state entered when the Animator is enabled; null means the first state added.</summary>
        public string defaultState;

        public void AddState(string name, float length, bool loop, params AnimationEvent[] events)
        {
            states.Add(new State
            {
                name = name,
                length = length,
                loop = loop,
                events = events ?? new AnimationEvent[0],
                fullPathHash = Animator.StringToHash("Base Layer." + name),
            });
        }

        /// <summary>
        /// A transition from `from` (null: any state) to `to`. With a trigger it is taken when the
        /// trigger is set (and consumes it); with a bool when the bool equals boolValue; with neither
        /// at the end of the `from` state.
        /// </summary>
        public void AddTransition(string from, string to, string trigger = null, string boolName = null, bool boolValue = true)
        {
            transitions.Add(new Transition
            {
                from = from,
                to = to,
                trigger = trigger,
                boolName = boolName,
                boolValue = boolValue,
            });
        }

        internal State FindState(string name)
        {
            for (int i = 0; i < states.Count; i++)
            {
                if (states[i].name == name || "Base Layer." + states[i].name == name)
                {
                    return states[i];
                }
            }
            return null;
        }

        internal State FindState(int hash)
        {
            for (int i = 0; i < states.Count; i++)
            {
                if (states[i].fullPathHash == hash)
                {
                    return states[i];
                }
            }
            return null;
        }

        internal State DefaultState()
        {
            if (defaultState != null)
            {
                return FindState(defaultState);
            }
            return states.Count > 0 ? states[0] : null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public int fullPathHash { get; internal set; }

        /// <summary>Time in the state divided by its length; grows past 1 (one per loop, or past the end).</summary>
        public float normalizedTime { get; internal set; }

        public bool IsName(string name)
        {
            return this.name != null && (name == this.name || name == "Base Layer." + this.name);
        }
    }

    public class Animator : MonoBehaviour
    {
        private RuntimeAnimatorController controller;
        private RuntimeAnimatorController.State current;
        private float stateTime;
        private bool justEntered;
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private List<string> triggers = new List<string>();

        public float speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                current = null;
                if (controller != null && isActiveAndEnabled)
                {
                    Enter(controller.DefaultState(), 0f);
                }
            }
        }

        /// <summary>A stable hash of the name (32-bit FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                for (int i = 0; i < name.Length; i++)
                {
                    hash = (hash ^ name[i]) * 16777619;
                }
                return (int)hash;
            }
        }

        /// <summary>Goes to the state of that name (or "Base Layer.name"); with -Infinity a state already playing keeps its time.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (controller == null)
            {
                return;
            }
            GoTo(controller.FindState(stateName), stateName, normalizedTime);
        }

        /// <summary>Goes to the state whose full path hash that is.</summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (controller == null)
            {
                return;
            }
            GoTo(controller.FindState(stateNameHash), stateNameHash.ToString(), normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null)
            {
                return new AnimatorStateInfo();
            }
            return new AnimatorStateInfo
            {
                name = current.name,
                fullPathHash = current.fullPathHash,
                normalizedTime = current.length > 0f ? stateTime / current.length : 1f,
            };
        }

        public void SetTrigger(string name)
        {
            if (!triggers.Contains(name))
            {
                triggers.Add(name);
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        // As in Unity, -Infinity keeps the time of a state that is already playing and starts any
        // other state from its beginning; an unknown state leaves the animator as it was.
        private void GoTo(RuntimeAnimatorController.State state, string requested, float normalizedTime)
        {
            if (state == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found: " + requested);
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (state != current)
                {
                    Enter(state, 0f);
                }
                return;
            }
            Enter(state, normalizedTime * state.length);
        }

        private void Enter(RuntimeAnimatorController.State state, float time)
        {
            current = state;
            stateTime = time;
            justEntered = true;
        }

        private void OnEnable()
        {
            if (controller != null)
            {
                Enter(controller.DefaultState(), 0f);
            }
        }

        private void Update()
        {
            if (controller == null || current == null)
            {
                return;
            }
            RuntimeAnimatorController.State state = current;
            float from = stateTime;
            float to = stateTime + Time.deltaTime * speed;
            bool includeStart = justEntered;
            stateTime = to;
            justEntered = false;
            if (to > from)
            {
                FireEvents(state, from, to, includeStart);
            }
            // An event handler may have moved the animator to another state; only a state that is
            // still current looks at its transitions.
            if (current == state && !justEntered)
            {
                CheckTransitions();
            }
        }

        private void FireEvents(RuntimeAnimatorController.State state, float from, float to, bool includeStart)
        {
            if (state.events.Length == 0)
            {
                return;
            }
            if (state.loop && state.length > 0f)
            {
                int firstCycle = (int)(from / state.length);
                int lastCycle = (int)(to / state.length);
                // A very high speed would cross countless loops in one frame; the last thousand are enough.
                if (lastCycle - firstCycle > 1000)
                {
                    firstCycle = lastCycle - 1000;
                }
                for (int cycle = firstCycle; cycle <= lastCycle; cycle++)
                {
                    for (int i = 0; i < state.events.Length; i++)
                    {
                        float at = cycle * state.length + state.events[i].time;
                        if (Crossed(at, from, to, includeStart))
                        {
                            Send(state.events[i]);
                        }
                    }
                }
                return;
            }
            for (int i = 0; i < state.events.Length; i++)
            {
                if (Crossed(state.events[i].time, from, to, includeStart))
                {
                    Send(state.events[i]);
                }
            }
        }

        private static bool Crossed(float at, float from, float to, bool includeStart)
        {
            return (at > from || (includeStart && at == from)) && at <= to;
        }

        private void Send(AnimationEvent animationEvent)
        {
            if (animationEvent.stringParameter != null)
            {
                gameObject.SendMessage(animationEvent.functionName, animationEvent.stringParameter, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                gameObject.SendMessage(animationEvent.functionName, SendMessageOptions.DontRequireReceiver);
            }
        }

        private void CheckTransitions()
        {
            List<RuntimeAnimatorController.Transition> transitions = controller.transitions;
            for (int i = 0; i < transitions.Count; i++)
            {
                RuntimeAnimatorController.Transition transition = transitions[i];
                if (transition.from != null && transition.from != current.name)
                {
                    continue;
                }
                RuntimeAnimatorController.State target = controller.FindState(transition.to);
                if (target == null)
                {
                    continue;
                }
                if (transition.trigger != null)
                {
                    if (!triggers.Contains(transition.trigger))
                    {
                        continue;
                    }
                    triggers.Remove(transition.trigger);
                }
                else if (transition.boolName != null)
                {
                    if (GetBool(transition.boolName) != transition.boolValue)
                    {
                        continue;
                    }
                    // A bool stays set: an any-state transition must not restart its target every frame.
                    if (transition.from == null && target == current)
                    {
                        continue;
                    }
                }
                else if (transition.from == null || stateTime < current.length)
                {
                    continue;
                }
                Enter(target, 0f);
                return;
            }
        }
    }
}
