using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TimeManagerEngine
{
    /// <summary>
    /// A node of the level's path graph. Map objects register themselves in PointObjects when
    /// their ObjectPathPoint is set, so the flags below follow what stands on the point now.
    /// Walkers also build throwaway points (PointID -1 or -2) that are not in the graph.
    /// </summary>
    public class PathPoint
    {
        public int PointID;
        public Vector3 PointPosition;
        public List<BaseObject> PointObjects = new List<BaseObject>();

        /// <summary>
        /// Points this one is joined to; the graph keeps the links both ways.
        /// </summary>
        public List<PathPoint> LinkedPoints = new List<PathPoint>();

        /// <summary>
        /// An obstacle (stone, troll, fern, broken bridge ...) stands here. Only a fern lets
        /// walkers through; they wait at it until it is opened.
        /// </summary>
        public bool IsObstaclePoint
        {
            get { return PointObjects.Any(a => a.IsObstacle); }
        }

        public bool IsActivatedPortalPoint
        {
            get { return PointObjects.Any(a => a.IsPortal && (a as Portal).isActivated); }
        }

        public bool IsRepairedCablewayPoint
        {
            get { return PointObjects.Any(a => a.IsCableway && (a as Cableway).isRestore); }
        }
    }
}
