namespace TimeManagerEngine
{
    /// <summary>
    /// A map object of the level file; type is the ObjectType value.
    /// </summary>
    public class LDObject
    {
        public int id;
        public int type;
        public float pos_x;
        public float pos_y;
        public int object_pointId;
        public int additionalInfo_1;
        public int additionalInfo_2;
        public int additionalInfo_3;
        public LDVector spawnPoint;
        public LDVector spawnPoint2;

        public class LDVector
        {
            public float x;
            public float y;
            public float z;
        }
    }
}
