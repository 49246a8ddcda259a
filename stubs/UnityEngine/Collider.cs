// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, MeshCollider, Collider2D and
// BoxCollider2D (Unity engine): shapes reduced to their world-space axis-aligned bounds, which
// Physics uses for RaycastAll and for trigger enter/exit. No Rigidbody is needed here.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger;

        /// <summary>World-space bounds: centred on the position, the shape's size scaled.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, LocalSize(ScaleOf(transform))); }
        }

        internal virtual Vector3 LocalSize(Vector3 scale)
        {
            return Vector3.zero;
        }

        /// <summary>The transform's world scale, each part made positive.</summary>
        internal static Vector3 ScaleOf(Transform t)
        {
            Vector3 scale = t.lossyScale;
            return new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Vector3 LocalSize(Vector3 scale)
        {
            return new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z);
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 LocalSize(Vector3 scale)
        {
            float diameter = 2f * radius * Math.Max(scale.x, Math.Max(scale.y, scale.z));
            return new Vector3(diameter, diameter, diameter);
        }
    }

    /// <summary>A mesh collider without a mesh: its bounds are the point at its position.</summary>
    public class MeshCollider : Collider
    {
    }

    public class Collider2D : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger;

        /// <summary>World-space bounds, centred on the position; the z size is 0, and 2D overlaps ignore z.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, LocalSize(Collider.ScaleOf(transform))); }
        }

        internal virtual Vector2 LocalSize(Vector3 scale)
        {
            return Vector2.zero;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 LocalSize(Vector3 scale)
        {
            return new Vector2(size.x * scale.x, size.y * scale.y);
        }
    }
}
