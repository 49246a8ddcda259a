namespace TimeManagerEngine
{
    using UnityEngine;

    /// <summary>
    /// Base of the managers that live through scene loads. The first instance is kept with
    /// DontDestroyOnLoad; a copy met in a later scene destroys its own GameObject in Awake. As with
    /// the local kind, I finds the scene's instance before its Awake and returns null when there is
    /// none.
    /// </summary>
    public class wqGlobalSingletonBehaviour<T> : MonoBehaviour where T : wqGlobalSingletonBehaviour<T>
    {
        private static T instance;

        /// <summary>
        /// Set on a copy that destroyed itself, so it neither clears the kept instance nor runs
        /// DoDestroy for an Awake it never finished.
        /// </summary>
        private bool isDuplicate;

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
            if (instance != null && !ReferenceEquals(instance, this))
            {
                isDuplicate = true;
                Destroy(gameObject);
                return;
            }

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
            if (isDuplicate)
            {
                return;
            }

            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }

            DoDestroy();
        }
    }
}
