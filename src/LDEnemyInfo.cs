using System.Collections.Generic;

namespace TimeManagerEngine
{
    /// <summary>
    /// An enemy of the level file: objectType is the ObjectType value (gremlin or chest); it
    /// appears delay game seconds after all objectsToRemove are gone and patrols the path points.
    /// </summary>
    public class LDEnemyInfo
    {
        public int id;
        public int objectType;
        public int delay;
        public LDEnemyConditions conditions = new LDEnemyConditions();
        public LDEnemyPath path = new LDEnemyPath();

        public class LDEnemyConditions
        {
            public List<LDEnemyObjectToRemove> objectsToRemove = new List<LDEnemyObjectToRemove>();
        }

        public class LDEnemyObjectToRemove
        {
            public int obj_id;
        }

        public class LDEnemyPath
        {
            public List<LDEnemyPathPoint> points = new List<LDEnemyPathPoint>();
        }

        public class LDEnemyPathPoint
        {
            public int delay;
            public int globalPathPoint_id;
            public bool isOneShot;
        }
    }
}
