// Stand-in for UnityEngine.Transform (Unity engine): position, rotation and scale relative to a parent, and the
// object hierarchy (children in order, Find by name or path, foreach over the children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        /// <summary>The Euler angles last set through localEulerAngles, returned as they were set (as Unity does).</summary>
        internal Vector3? localEulerHint;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set
            {
                m_LocalRotation = value;
                localEulerHint = null;
            }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localEulerHint ?? m_LocalRotation.eulerAngles; }
            set
            {
                m_LocalRotation = Quaternion.Euler(value);
                localEulerHint = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
            }
        }

        private static float Wrap(float degrees)
        {
            degrees %= 360f;
            return degrees < 0f ? degrees + 360f : degrees;
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        internal Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>A point in this transform's space, in world space.</summary>
        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return (object)m_Parent == null ? inParent : m_Parent.TransformPoint(inParent);
        }

        /// <summary>A world-space point, in this transform's space.</summary>
        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = (object)m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
            return new Vector3(Divide(unrotated.x, m_LocalScale.x), Divide(unrotated.y, m_LocalScale.y), Divide(unrotated.z, m_LocalScale.z));
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>Moves this object under parent (null: to the scene root, last); worldPositionStays keeps its world
        /// position, rotation and scale. Becoming active or inactive in the hierarchy runs the lifecycle calls.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)m_Parent)
            {
                return;
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = m_GameObject.activeInHierarchy;
            Link(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if ((object)parent != null)
                {
                    Vector3 parentScale = parent.lossyScale;
                    m_LocalScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                }
                else
                {
                    m_LocalScale = worldScale;
                }
            }
            bool isActive = m_GameObject.activeInHierarchy;
            if (wasActive && !isActive)
            {
                EngineHost.DeactivateTree(m_GameObject);
            }
            else if (!wasActive && isActive)
            {
                EngineHost.ActivateTree(m_GameObject);
            }
        }

        /// <summary>Moves this object in the hierarchy without any other effect.</summary>
        internal void Link(Transform parent)
        {
            if ((object)m_Parent != null)
            {
                EngineHost.RemoveReference(m_Parent.m_Children, this);
            }
            else
            {
                EngineHost.RemoveReference(EngineHost.roots, m_GameObject);
            }
            m_Parent = parent;
            if ((object)parent != null)
            {
                parent.m_Children.Add(this);
            }
            else
            {
                EngineHost.roots.Add(m_GameObject);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, whereas
            // Unity throws a UnityException for a child out of bounds.
            return m_Children[index];
        }

        /// <summary>A child (active or not) by name, or a descendant by path ("a/b").</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            // A null name throws NullReferenceException from Split in this stub, where Unity
            // throws ArgumentNullException.
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.m_GameObject.m_Name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        [System.Obsolete("FindChild has been deprecated. Use Find instead.")]
        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++)
            {
                yield return m_Children[i];
            }
        }
    }
}
