// Stands in for the Unity engine: Transform, the position, rotation and scale of a GameObject in
// its parent's space, with the parent/child hierarchy and the sibling order.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each pose as local position, rotation and scale, and derives world values by walking
    /// up the parent chain, with ToWorld and FromWorld applying each level's scale, rotation and
    /// offset in turn. Reparenting removes the transform from one sibling list and inserts it into
    /// the other. With worldPositionStays, it then rewrites the local values from the world pose it
    /// saved beforehand.
    /// </summary>
    public class Transform : Component
    {
        // The root transforms of the scenes, in sibling order.
        internal static readonly List<Transform> s_Roots = new List<Transform>();

        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_Parent; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        // Read back from the rotation, each angle in [0, 360).
        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.ToWorld(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.FromWorld(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set
            {
                Quaternion world = Normalized(value);
                m_LocalRotation = m_Parent == null ? world
                    : Normalized(Quaternion.Inverse(m_Parent.rotation) * world);
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>
        /// Internal here, while Unity's Transform exposes lossyScale as a public read-only
        /// property.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        // With worldPositionStays the world pose is kept and the local values change.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_Parent))
            {
                return;
            }
            for (Transform p = parent; p != null; p = p.m_Parent)
            {
                if (p == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of its own descendant.");
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Detach();
            AddToParent(parent, -1);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y),
                    Div(worldScale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                gameObject.ActivationChanged(!wasActive);
            }
        }

        public int GetSiblingIndex()
        {
            // All scene roots share one list here, so a root's index counts the roots of every
            // scene; Unity counts only the roots of its own scene.
            return Siblings().IndexOf(this);
        }

        public void SetAsLastSibling()
        {
            List<Transform> siblings = Siblings();
            siblings.Remove(this);
            siblings.Add(this);
        }

        // In local space: the turn is applied after the current local rotation.
        public void Rotate(Vector3 eulers)
        {
            m_LocalRotation = Normalized(m_LocalRotation * Quaternion.Euler(eulers));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            m_LocalRotation = Normalized(m_LocalRotation * Quaternion.AngleAxis(angle, axis));
        }

        // In local space: the move follows the object's own axes.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            return ToWorld(position);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            return FromWorld(position);
        }

        internal Vector3 ToWorld(Vector3 point)
        {
            Vector3 local = m_LocalPosition + m_LocalRotation * Scale(m_LocalScale, point);
            return m_Parent == null ? local : m_Parent.ToWorld(local);
        }

        internal Vector3 FromWorld(Vector3 point)
        {
            Vector3 local = m_Parent == null ? point : m_Parent.FromWorld(point);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        internal List<Transform> Siblings()
        {
            return m_Parent != null ? m_Parent.m_Children : s_Roots;
        }

        internal void Detach()
        {
            Siblings().Remove(this);
            m_Parent = null;
        }

        // Puts this under parent (or among the roots) at index, or last for -1.
        internal void AddToParent(Transform parent, int index)
        {
            m_Parent = parent;
            if (parent == null && gameObject.m_IsAsset)
            {
                return;
            }
            List<Transform> siblings = Siblings();
            siblings.Insert(index < 0 ? siblings.Count : index, this);
        }

        // Takes over the place, pose and children of the transform this one replaces.
        internal void CopyFrom(Transform old)
        {
            m_LocalPosition = old.m_LocalPosition;
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            m_Parent = old.m_Parent;
            m_Children = old.m_Children;
            old.m_Children = new List<Transform>();
            foreach (Transform child in m_Children)
            {
                child.m_Parent = this;
            }
            List<Transform> siblings = Siblings();
            int index = siblings.IndexOf(old);
            if (index >= 0)
            {
                siblings[index] = this;
            }
        }

        private static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        private static Quaternion Normalized(Quaternion q)
        {
            float n = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return n < 1e-6f ? Quaternion.identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }
}
