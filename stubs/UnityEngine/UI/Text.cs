// Stands in for the Unity engine: UnityEngine.UI.Text. Not sealed: AutoSizeText derives from it.
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font { get; set; }

        public int fontSize { get; set; } = 14;

        // The plain layout rule that stands in for the renderer: every character is
        // fontSize * 0.5 wide and every line fontSize * 1.2 high; lines break only at '\n' (an
        // empty text is one empty line). Width = longest line's characters * fontSize * 0.5,
        // height = lines * fontSize * 1.2.
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in Lines())
                {
                    longest = Math.Max(longest, line.Length);
                }
                return longest * fontSize * 0.5f;
            }
        }

        public virtual float preferredHeight
        {
            get { return Lines().Length * fontSize * 1.2f; }
        }

        private string[] Lines()
        {
            return m_Text.Replace("\r", string.Empty).Split('\n');
        }
    }
}
