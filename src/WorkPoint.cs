using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// A spot by a map object where one unit stands while it works there. The spot is free while no
    /// unit holds it.
    /// </summary>
    [System.Serializable]
    public class WorkPoint
    {
        public Transform visualPoint;

        public Unit CurrentWorker { get; set; }

        public bool IsFree
        {
            get { return CurrentWorker == null; }
        }
    }
}
