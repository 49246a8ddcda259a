namespace TimeManagerEngine
{
    using UnityEngine;

    /// <summary>
    /// Base of the managers that live through scene loads, each made once and kept with
    /// DontDestroyOnLoad. As with the local kind, I finds the scene's instance before its Awake and
    /// returns null when there is none.
    /// </summary>
    public class wqGlobalSingletonBehaviour<T> : MonoBehaviour where T : wqGlobalSingletonBehaviour<T>
    {
        private static T instance;

        public static T I
        {
            get
            {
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

        public static bool Inited
        {
            get { return instance != null; }
        }

        protected virtual void Awake()
        {
            instance = (T)this;
            DontDestroyOnLoad(gameObject);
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
