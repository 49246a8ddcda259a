// Stand-in for UnityEngine.Physics, Ray and RaycastHit (Unity engine): ray casts against the
// world-space bounds of enabled colliders on active objects, and trigger enter/exit messages
// between overlapping colliders, stepped once a frame by the engine loop. No Rigidbody is needed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
            this.direction = length > 0f ? new Vector3(direction.x / length, direction.y / length, direction.z / length) : direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // Pairs of colliders that overlapped at the last step, in the order they were found.
        private static List<TriggerPair> touching = new List<TriggerPair>();

        private class TriggerPair
        {
            public Component a;
            public Component b;
            public bool is2D;

            public bool Same(TriggerPair other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance);
        }

        /// <summary>
        /// Every enabled collider on an active object that the ray meets. A ray along z (as from a
        /// camera) meets whatever bounds contain its x and y, at any depth; another ray is tested
        /// against the boxes up to maxDistance. Nearest first along the direction.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            Vector3 dir = new Ray(origin, direction).direction;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (!collider.enabled || !collider.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Bounds bounds = collider.bounds;
                Vector3 min = bounds.min;
                Vector3 max = bounds.max;
                if (Math.Abs(dir.x) < 1e-6f && Math.Abs(dir.y) < 1e-6f)
                {
                    if (origin.x < min.x || origin.x > max.x || origin.y < min.y || origin.y > max.y)
                    {
                        continue;
                    }
                    float z = dir.z >= 0f ? min.z : max.z;
                    hits.Add(new RaycastHit
                    {
                        collider = collider,
                        distance = (z - origin.z) * (dir.z >= 0f ? 1f : -1f),
                    });
                    continue;
                }
                float enter;
                if (SlabTest(origin, dir, min, max, maxDistance, out enter))
                {
                    hits.Add(new RaycastHit
                    {
                        collider = collider,
                        distance = enter,
                    });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        private static bool SlabTest(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, float maxDistance, out float enter)
        {
            float near = 0f;
            float far = maxDistance;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            enter = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis];
                float t2 = (hi[axis] - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            enter = near;
            return true;
        }

        /// <summary>
        /// Called by the engine loop once a frame: sends OnTriggerEnter(Collider) /
        /// OnTriggerEnter2D(Collider2D) to both objects of each pair of enabled colliders on active
        /// objects, at least one a trigger, whose bounds start to overlap (2D with 2D over x and y,
        /// 3D with 3D over x, y and z), and OnTriggerExit / OnTriggerExit2D when they stop
        /// overlapping or one of them is disabled, deactivated or destroyed.
        /// </summary>
        internal static void StepTriggers()
        {
            List<TriggerPair> now = new List<TriggerPair>();
            List<Component> colliders3D = new List<Component>();
            List<Bounds> bounds3D = new List<Bounds>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    colliders3D.Add(collider);
                    bounds3D.Add(collider.bounds);
                }
            }
            FindPairs(colliders3D, bounds3D, false, now);
            List<Component> colliders2D = new List<Component>();
            List<Bounds> bounds2D = new List<Bounds>();
            foreach (Collider2D collider in Object.FindObjectsOfType<Collider2D>())
            {
                if (collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    colliders2D.Add(collider);
                    bounds2D.Add(collider.bounds);
                }
            }
            FindPairs(colliders2D, bounds2D, true, now);

            List<TriggerPair> before = touching;
            touching = now;
            foreach (TriggerPair pair in before)
            {
                if (!now.Any(p => p.Same(pair)))
                {
                    Send(pair, pair.is2D ? "OnTriggerExit2D" : "OnTriggerExit");
                }
            }
            foreach (TriggerPair pair in now)
            {
                if (!before.Any(p => p.Same(pair)))
                {
                    Send(pair, pair.is2D ? "OnTriggerEnter2D" : "OnTriggerEnter");
                }
            }
        }

        private static void FindPairs(List<Component> colliders, List<Bounds> bounds, bool is2D, List<TriggerPair> pairs)
        {
            for (int i = 0; i < colliders.Count; i++)
            {
                if (!IsTrigger(colliders[i]))
                {
                    continue;
                }
                for (int j = 0; j < colliders.Count; j++)
                {
                    // A pair of two triggers is taken once, from its first trigger.
                    if (j == i || (j < i && IsTrigger(colliders[j])))
                    {
                        continue;
                    }
                    // Colliders of one object are one body and do not touch each other.
                    if (colliders[i].gameObject == colliders[j].gameObject)
                    {
                        continue;
                    }
                    if (Overlap(bounds[i], bounds[j], is2D))
                    {
                        pairs.Add(new TriggerPair { a = colliders[i], b = colliders[j], is2D = is2D });
                    }
                }
            }
        }

        private static bool IsTrigger(Component collider)
        {
            Collider collider3D = collider as Collider;
            if (collider3D != null)
            {
                return collider3D.isTrigger;
            }
            return ((Collider2D)collider).isTrigger;
        }

        private static bool Overlap(Bounds first, Bounds second, bool is2D)
        {
            Vector3 aMin = first.min;
            Vector3 aMax = first.max;
            Vector3 bMin = second.min;
            Vector3 bMax = second.max;
            if (aMin.x > bMax.x || bMin.x > aMax.x || aMin.y > bMax.y || bMin.y > aMax.y)
            {
                return false;
            }
            return is2D || !(aMin.z > bMax.z || bMin.z > aMax.z);
        }

        // Each side hears of the other; a destroyed side hears nothing.
        private static void Send(TriggerPair pair, string message)
        {
            SendTo(pair.a, pair.b, message);
            SendTo(pair.b, pair.a, message);
        }

        private static void SendTo(Component receiver, Component other, string message)
        {
            if (receiver == null)
            {
                return;
            }
            receiver.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
