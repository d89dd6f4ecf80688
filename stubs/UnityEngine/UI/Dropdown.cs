// Stands in for the Unity engine: UnityEngine.UI.Dropdown; value raises onValueChanged when it
// changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        private int m_Value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return m_Value; }
            set
            {
                if (m_Value != value)
                {
                    m_Value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }
    }
}
