// Stands in for the Unity engine: UnityEngine.UI.InputField; text raises onValueChanged when it
// changes. Focus comes from ActivateInputField and counts from the next frame on.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string m_Text = string.Empty;
        private int focusFrame = -1;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string changed = value ?? string.Empty;
                if (m_Text != changed)
                {
                    m_Text = changed;
                    onValueChanged.Invoke(changed);
                }
            }
        }

        public bool isFocused
        {
            get { return focusFrame >= 0 && Time.frameCount > focusFrame; }
        }

        public void ActivateInputField()
        {
            if (focusFrame < 0)
            {
                focusFrame = Time.frameCount;
            }
        }

        public void DeactivateInputField()
        {
            focusFrame = -1;
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }
    }
}
