namespace TimeManagerEngine
{
    using UnityEngine;

    /// <summary>
    /// Base of the managers that live through scene loads, each made once and kept with
    /// DontDestroyOnLoad; I, Instance and Inited are those of the local kind.
    /// </summary>
    public class wqGlobalSingletonBehaviour<T> : wqLocalSingletonBehaviour<T> where T : wqGlobalSingletonBehaviour<T>
    {
        protected override void Awake()
        {
            DontDestroyOnLoad(gameObject);
            base.Awake();
        }
    }
}
