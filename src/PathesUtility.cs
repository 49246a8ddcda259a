using System.Collections.Generic;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// Shows the player which roads lead to an object that the units cannot reach: the routes
    /// from every house to it as they would run with no obstacle in the way.
    /// </summary>
    public class PathesUtility : wqLocalSingletonBehaviour<PathesUtility>
    {
        /// <summary>
        /// Optional marker put on each highlighted point; without one the points are only listed.
        /// </summary>
        public GameObject prefab_marker;

        public List<PathPoint> highlightedPoints = new List<PathPoint>();

        List<GameObject> markers = new List<GameObject>();

        /// <summary>
        /// Replaces the highlight with the routes toward obj; null only removes it.
        /// </summary>
        public void HighlightPathesForObject(BaseObject obj)
        {
            foreach (GameObject marker in markers)
            {
                Destroy(marker);
            }
            markers.Clear();
            highlightedPoints.Clear();

            if (obj == null)
            {
                return;
            }

            foreach (House house in ObjectsManager.I.housesList)
            {
                PathInfo path = PathGraph.I.CalculatePath(house.ObjectPathPoint, obj.ObjectPathPoint, true);
                if (path.length == PathPointToFind.PNT_NO_WAY)
                {
                    continue;
                }
                foreach (PathPoint point in path)
                {
                    if (!highlightedPoints.Contains(point))
                    {
                        highlightedPoints.Add(point);
                    }
                }
            }

            if (prefab_marker != null)
            {
                foreach (PathPoint point in highlightedPoints)
                {
                    GameObject marker = Instantiate(prefab_marker, point.PointPosition, Quaternion.identity);
                    marker.transform.parent = transform;
                    markers.Add(marker);
                }
            }
        }
    }
}
