namespace TimeManagerEngine
{
    /// <summary>
    /// How a level starts: the player's resources, and whether production buildings break down
    /// and units fall ill on their own.
    /// </summary>
    public class LDStartCondition
    {
        public int food;
        public int wood;
        public int stone;
        public int gem;
        public LDRandomEvent crash_build = new LDRandomEvent();
        public LDRandomEvent disease = new LDRandomEvent();

        /// <summary>
        /// On when enabled is above 0; it happens every min_time..max_time seconds of game time.
        /// </summary>
        public class LDRandomEvent
        {
            public int enabled;
            public float min_time = 15f;
            public float max_time = 25f;
        }
    }
}
