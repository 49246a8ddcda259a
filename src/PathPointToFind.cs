namespace TimeManagerEngine
{
    /// <summary>
    /// The search record PathGraph keeps for a point while it looks for the shortest route: the
    /// distance from the start found so far and the point it was reached from.
    /// </summary>
    public class PathPointToFind
    {
        /// <summary>
        /// The distance of a point not reached yet, and the length of a route that does not exist.
        /// </summary>
        public const float PNT_NO_WAY = float.MaxValue;

        public PathPoint point;
        public float distance = PNT_NO_WAY;
        public PathPointToFind previous;

        public PathPointToFind(PathPoint point)
        {
            this.point = point;
        }
    }
}
