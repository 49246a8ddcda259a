namespace TimeManagerEngine
{
    using UnityEngine;

    /// <summary>
    /// Base of the per-scene managers. I and Instance are the same object. Before the instance has
    /// run its own Awake, the getter looks it up in the scene, so another script's Awake can use it
    /// already; when the scene holds none, it returns null and creates nothing.
    /// </summary>
    public class wqLocalSingletonBehaviour<T> : MonoBehaviour where T : wqLocalSingletonBehaviour<T>
    {
        private static T instance;

        public static T I
        {
            get
            {
                // A destroyed instance from an earlier scene compares equal to null, so the new
                // scene's one is found again.
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }

                return instance;
            }
        }

        public static T Instance
        {
            get { return I; }
        }

        /// <summary>
        /// True while a registered instance is alive. It does not search the scene, so teardown code
        /// can ask it safely after the manager is gone.
        /// </summary>
        public static bool Inited
        {
            get { return instance != null; }
        }

        protected virtual void Awake()
        {
            instance = (T)this;
            DoAwake();
        }

        public virtual void DoAwake()
        {
        }

        public virtual void DoDestroy()
        {
        }

        public virtual void OnDestroy()
        {
            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }

            DoDestroy();
        }
    }
}
