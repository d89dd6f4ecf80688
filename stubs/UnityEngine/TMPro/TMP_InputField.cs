// Stands in for the Unity engine: TextMesh Pro's TMPro.TMP_InputField. Setting text shows it in
// textComponent and raises onValueChanged when it changes; focus asked by ActivateInputField counts
// from the next frame on, as TMP takes it in its next update.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        private string m_Text = string.Empty;
        private int focusFrame = -1;

        // The text component that shows the field's text.
        public TMP_Text textComponent { get; set; }

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string changed = value ?? string.Empty;
                bool differs = m_Text != changed;
                m_Text = changed;
                if (textComponent)
                {
                    textComponent.text = changed;
                }
                if (differs)
                {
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

        // Removes focus; there is no selection to clear.
        public void DeactivateInputField(bool clearSelection = false)
        {
            focusFrame = -1;
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }
    }
}
