// Stands in for the Unity engine: RectTransform, the Transform of UI objects. Anchors and pivot
// stay at the parent's centre, so anchoredPosition is the local x and y.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
    }
}
