// Stands in for the Unity engine: UnityEngine.UI.Toggle; isOn raises onValueChanged when it
// changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        private bool m_IsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class ToggleEvent : UnityEvent<bool>
        {
        }
    }
}
