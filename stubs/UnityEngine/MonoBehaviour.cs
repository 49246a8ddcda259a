// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the base of the game's scripts. EngineHost calls its
// messages (Awake, OnEnable, Start, Update, ...) found by reflection; it runs coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        internal bool m_Started;
        internal System.Action m_FixedUpdate, m_Update, m_LateUpdate;

        /// <summary>Runs the first step now; null (and an error logged) when the object is inactive.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            return CanStartCoroutine() ? Coroutine.Start(this, routine, null) : null;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the IEnumerator method of that name; StopCoroutine(methodName) stops it.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.FindReceiver(GetType(), methodName, value);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanStartCoroutine())
            {
                return null;
            }
            IEnumerator routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            return Coroutine.Start(this, routine, methodName);
        }

        private bool CanStartCoroutine()
        {
            if (m_GameObject.activeInHierarchy)
            {
                return true;
            }
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return false;
        }

        /// <summary>Stops the coroutine that was started with this very enumerator.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in m_Coroutines.ToArray())
            {
                if (coroutine.m_Routine == routine)
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        /// <summary>Stops the coroutines started by this method name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in m_Coroutines.ToArray())
            {
                if (coroutine.m_MethodName == methodName)
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in m_Coroutines.ToArray())
            {
                coroutine.Stop();
            }
            m_Coroutines.Clear();
        }

        /// <summary>Calls the parameterless method of that name after time seconds of virtual time.</summary>
        public void Invoke(string methodName, float time)
        {
            EngineHost.ScheduleInvoke(this, methodName, time);
        }
    }
}
