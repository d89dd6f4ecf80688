// Stands in for the Unity engine: TextMesh Pro's TMPro.TMP_Text, the base of the TMP text
// components. Nothing is drawn; the preferred size comes from a plain layout rule (below).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string m_Text = string.Empty;
        private TMP_FontAsset m_Font;
        private Material m_FontMaterial;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                if (m_Font)
                {
                    m_Font.AddGlyphs(m_Text);
                }
            }
        }

        // A new font brings its own material: the text's material instance is made afresh from it.
        public TMP_FontAsset font
        {
            get { return m_Font; }
            set
            {
                if (m_Font != value)
                {
                    m_Font = value;
                    m_FontMaterial = null;
                    if (m_Font)
                    {
                        m_Font.AddGlyphs(m_Text);
                    }
                }
            }
        }

        public float fontSize { get; set; } = 36f;

        public FontStyles fontStyle { get; set; }

        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;

        public float lineSpacing { get; set; }

        public float characterSpacing { get; set; }

        // This text's own material: made on first read as a copy of the font's material (or of a
        // plain SDF material when the font has none), so changes to it touch only this text.
        public virtual Material fontMaterial
        {
            get
            {
                if (m_FontMaterial == null)
                {
                    m_FontMaterial = m_Font && m_Font.material
                        ? new Material(m_Font.material)
                        : new Material(Shader.Find("TextMeshPro/Distance Field"));
                }
                return m_FontMaterial;
            }
            set { m_FontMaterial = value; }
        }

        public virtual float preferredWidth
        {
            get
            {
                float width;
                float height;
                Layout(out width, out height);
                return width;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                float width;
                float height;
                Layout(out width, out height);
                return height;
            }
        }

        // The plain layout rule that stands in for the renderer, worked out on demand from the
        // current text and rect width (sizeDelta.x): every character is fontSize * 0.5 wide and
        // every line fontSize * 1.2 high; lines break at '\n' and wherever the next character
        // would pass the rect width (no wrapping when the width is 0 or less). An empty text is
        // one empty line. Width = widest line, height = line count * fontSize * 1.2.
        private void Layout(out float width, out float height)
        {
            float charWidth = fontSize * 0.5f;
            RectTransform rect = rectTransform;
            float wrapWidth = rect != null ? rect.sizeDelta.x : 0f;
            int perLine = wrapWidth > 0f && charWidth > 0f
                ? Math.Max(1, (int)Math.Floor(wrapWidth / charWidth + 1e-4))
                : int.MaxValue;
            int lines = 0;
            int widest = 0;
            foreach (string paragraph in m_Text.Replace("\r", string.Empty).Split('\n'))
            {
                int count = paragraph.Length;
                if (count <= perLine)
                {
                    lines++;
                    widest = Math.Max(widest, count);
                }
                else
                {
                    lines += (count + perLine - 1) / perLine;
                    widest = Math.Max(widest, perLine);
                }
            }
            width = widest * charWidth;
            height = lines * fontSize * 1.2f;
        }
    }
}
