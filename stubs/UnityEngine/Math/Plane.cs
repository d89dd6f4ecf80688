// Stands in for the Unity engine: Plane, given by a unit normal and its distance from the origin.
namespace UnityEngine
{
    public struct Plane
    {
        private Vector3 m_Normal;
        private float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
            m_Distance = -Vector3.Dot(m_Normal, inPoint);
        }

        // As Unity: enter is the distance along the ray to the plane; false with enter 0 when the
        // ray runs along the plane, and false with a negative enter when the plane is behind it.
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, m_Normal);
            if (System.Math.Abs(along) < 1e-6f)
            {
                enter = 0f;
                return false;
            }
            enter = (-Vector3.Dot(ray.origin, m_Normal) - m_Distance) / along;
            return enter > 0f;
        }
    }
}
