using System.Collections.Generic;

namespace TimeManagerEngine
{
    /// <summary>
    /// A route through the path graph, first point to last. length is the summed distance, or
    /// PathPointToFind.PNT_NO_WAY (with no points) when the graph has no route.
    /// </summary>
    public class PathInfo : List<PathPoint>
    {
        public float length;

        public PathInfo()
        {
        }

        public PathInfo(PathInfo copy) : base(copy)
        {
            length = copy.length;
        }
    }
}
