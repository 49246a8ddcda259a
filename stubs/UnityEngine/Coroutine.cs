// Stand-in for UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame and
// WaitForFixedUpdate (Unity engine): coroutines stepped by EngineHost.Step in virtual time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines run in virtual time. Start runs the first step at once, and each yield records a
    /// wait kind along with the frame and phase it yielded in. EngineHost.Step calls
    /// ResumeFixedUpdate, ResumeAfterUpdate and ResumeEndOfFrame once each per frame. Each call
    /// resumes only the coroutines whose wait matches and that yielded before that phase began, so
    /// none steps twice in one phase. WaitForSeconds loses Time.deltaTime once a frame, and a
    /// coroutine that finishes at once resumes those that yielded it.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>Waits that many seconds of virtual time (counted in frames of Time.deltaTime).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A running coroutine. `yield return null` (or any other object) resumes after the next frame's Update;
    /// a nested IEnumerator runs as a child coroutine and a yielded Coroutine is waited for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Child
        }

        /// <summary>Every coroutine not yet finished, in start order.</summary>
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        /// <summary>Counts the resume phases, so that a coroutine never resumes in the phase it yielded in.</summary>
        private static int phase;

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        internal bool m_Done;
        private Wait wait;
        private int yieldFrame;
        private int yieldPhase;
        private float remaining;
        private Coroutine child;
        private List<Coroutine> waiters;

        private Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
        }

        /// <summary>Starts a coroutine and runs its first step now.</summary>
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            all.Add(coroutine);
            owner.m_Coroutines.RemoveAll(c => c.m_Done);
            owner.m_Coroutines.Add(coroutine);
            coroutine.MoveNext();
            return coroutine;
        }

        internal void Stop()
        {
            if (m_Done)
            {
                return;
            }
            m_Done = true;
            if (child != null)
            {
                child.Stop();
            }
        }

        private void MoveNext()
        {
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                EngineHost.LogException(e);
                more = false;
            }
            if (m_Done)
            {
                return;
            }
            if (!more)
            {
                m_Done = true;
                if (waiters != null)
                {
                    foreach (Coroutine waiter in waiters)
                    {
                        if (!waiter.m_Done && waiter.wait == Wait.Child)
                        {
                            waiter.MoveNext();
                        }
                    }
                }
                return;
            }
            object current = m_Routine.Current;
            yieldFrame = Time.frameCount;
            yieldPhase = phase;
            child = null;
            wait = Wait.NextFrame;
            if (current is WaitForSeconds)
            {
                wait = Wait.Seconds;
                remaining = ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                wait = Wait.EndOfFrame;
            }
            else if (current is WaitForFixedUpdate)
            {
                wait = Wait.FixedUpdate;
            }
            else if (current is Coroutine)
            {
                WaitFor((Coroutine)current);
            }
            else if (current is IEnumerator)
            {
                child = Start(m_Owner, (IEnumerator)current, null);
                WaitFor(child);
            }
        }

        private void WaitFor(Coroutine other)
        {
            if (other.m_Done)
            {
                return;
            }
            wait = Wait.Child;
            if (other.waiters == null)
            {
                other.waiters = new List<Coroutine>();
            }
            other.waiters.Add(this);
        }

        internal static void ResumeAfterUpdate()
        {
            Resume(Wait.NextFrame);
        }

        internal static void ResumeEndOfFrame()
        {
            Resume(Wait.EndOfFrame);
        }

        internal static void ResumeFixedUpdate()
        {
            Resume(Wait.FixedUpdate);
        }

        /// <summary>Resumes the coroutines waiting for this phase that yielded before it began; the NextFrame phase also
        /// counts down WaitForSeconds, once a frame.</summary>
        private static void Resume(Wait kind)
        {
            phase++;
            int frame = Time.frameCount;
            foreach (Coroutine coroutine in all.ToArray())
            {
                if (coroutine.m_Done || coroutine.yieldPhase >= phase)
                {
                    continue;
                }
                if (kind == Wait.NextFrame)
                {
                    if (coroutine.yieldFrame >= frame)
                    {
                        continue;
                    }
                    if (coroutine.wait == Wait.Seconds)
                    {
                        coroutine.remaining -= Time.deltaTime;
                        if (coroutine.remaining > 1e-4f)
                        {
                            continue;
                        }
                    }
                    else if (coroutine.wait != Wait.NextFrame)
                    {
                        continue;
                    }
                }
                else if (coroutine.wait != kind)
                {
                    continue;
                }
                coroutine.MoveNext();
            }
            all.RemoveAll(c => c.m_Done);
        }
    }
}
