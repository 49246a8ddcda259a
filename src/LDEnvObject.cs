namespace TimeManagerEngine
{
    /// <summary>
    /// A decoration of the level's background; type is the EnvironmentType value.
    /// </summary>
    public class LDEnvObject
    {
        public int id;
        public int type;
        public float pos_x;
        public float pos_y;
    }
}
