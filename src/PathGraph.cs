using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// The level's path graph: the points from the level data, joined by their links, and the
    /// shortest-route search that every walker and every reachability check uses.
    /// </summary>
    public class PathGraph : wqLocalSingletonBehaviour<PathGraph>
    {
        Dictionary<int, PathPoint> points = new Dictionary<int, PathPoint>();

        /// <summary>
        /// Replaces the graph. Points lie in the z = 0 plane; walkers add their own layer. A link
        /// written on either point joins both ways.
        /// </summary>
        public void LoadData(List<LDLevel.LDPathPoint> pathPoints)
        {
            points.Clear();
            foreach (LDLevel.LDPathPoint p in pathPoints)
            {
                PathPoint point = new PathPoint();
                point.PointID = p.id;
                point.PointPosition = new Vector3(p.pos_x, p.pos_y, 0f);
                points.Add(p.id, point);
            }
            foreach (LDLevel.LDPathPoint p in pathPoints)
            {
                PathPoint point = points[p.id];
                foreach (int linkId in p.links)
                {
                    PathPoint linked = points[linkId];
                    if (!point.LinkedPoints.Contains(linked))
                    {
                        point.LinkedPoints.Add(linked);
                    }
                    if (!linked.LinkedPoints.Contains(point))
                    {
                        linked.LinkedPoints.Add(point);
                    }
                }
            }
        }

        /// <summary>
        /// Null when the level has no point with that id.
        /// </summary>
        public PathPoint GetPathPointById(int id)
        {
            PathPoint point;
            points.TryGetValue(id, out point);
            return point;
        }

        /// <summary>
        /// The shortest route from one point to another (Dijkstra over the distances between
        /// linked points). Both ends are in the result, so a route to the point itself is that
        /// point twice with length 0. A point holding an obstacle other than a fern cannot be
        /// passed unless ignoreObstacles; the end point may always hold one (it is often the
        /// obstacle to remove). A link between two portal points is a jump of length 0, usable
        /// only while both portals are activated; the same holds for two cableway stations and
        /// their repair. Without a route the result is empty, with length PNT_NO_WAY.
        /// </summary>
        public PathInfo CalculatePath(PathPoint from, PathPoint to, bool ignoreObstacles)
        {
            PathInfo path = new PathInfo();
            if (from == to)
            {
                path.Add(from);
                path.Add(to);
                path.length = 0f;
                return path;
            }

            Dictionary<PathPoint, PathPointToFind> found = new Dictionary<PathPoint, PathPointToFind>();
            List<PathPointToFind> open = new List<PathPointToFind>();
            PathPointToFind start = new PathPointToFind(from);
            start.distance = 0f;
            found.Add(from, start);
            open.Add(start);

            while (open.Count > 0)
            {
                PathPointToFind cur = open[0];
                foreach (PathPointToFind p in open)
                {
                    if (p.distance < cur.distance)
                    {
                        cur = p;
                    }
                }
                open.Remove(cur);

                if (cur.point == to)
                {
                    path.length = cur.distance;
                    for (PathPointToFind p = cur; p != null; p = p.previous)
                    {
                        path.Insert(0, p.point);
                    }
                    return path;
                }

                foreach (PathPoint next in cur.point.LinkedPoints)
                {
                    if (!ignoreObstacles && next != to && next.PointObjects.Any(a => a.IsObstacle && !a.IsFern))
                    {
                        continue;
                    }

                    float linkLength = Vector3.Distance(cur.point.PointPosition, next.PointPosition);
                    if (IsPortalPoint(cur.point) && IsPortalPoint(next))
                    {
                        if (!cur.point.IsActivatedPortalPoint || !next.IsActivatedPortalPoint)
                        {
                            continue;
                        }
                        linkLength = 0f;
                    }
                    else if (IsCablewayPoint(cur.point) && IsCablewayPoint(next))
                    {
                        if (!cur.point.IsRepairedCablewayPoint || !next.IsRepairedCablewayPoint)
                        {
                            continue;
                        }
                        linkLength = 0f;
                    }

                    PathPointToFind nextToFind;
                    if (!found.TryGetValue(next, out nextToFind))
                    {
                        nextToFind = new PathPointToFind(next);
                        found.Add(next, nextToFind);
                        open.Add(nextToFind);
                    }
                    if (cur.distance + linkLength < nextToFind.distance)
                    {
                        nextToFind.distance = cur.distance + linkLength;
                        nextToFind.previous = cur;
                    }
                }
            }

            path.length = PathPointToFind.PNT_NO_WAY;
            return path;
        }

        static bool IsPortalPoint(PathPoint point)
        {
            return point.PointObjects.Any(a => a.IsPortal);
        }

        static bool IsCablewayPoint(PathPoint point)
        {
            return point.PointObjects.Any(a => a.IsCableway);
        }
    }
}
