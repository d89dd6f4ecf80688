// Stands in for the Unity engine: UnityEngine.UI.Scrollbar; size and value are kept within 0..1,
// and value raises onValueChanged when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        private float m_Size = 0.2f;
        private float m_Value;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

        // The handle's share of the track, 0..1.
        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                float clamped = Mathf.Clamp01(value);
                if (m_Value != clamped)
                {
                    m_Value = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }

        public class ScrollEvent : UnityEvent<float>
        {
        }
    }
}
