using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// 文本使用的字体, 字号和颜色
    /// </summary>
    public class VisionFontInfo
    {
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public Color FontColor { get; set; }

        public VisionFontInfo()
        {
            FontName = FontManager.DefaultFontName;
            FontColor = Color.black;
        }

        /// <summary>
        /// Falls back to the default font when the name is not registered.
        /// </summary>
        public VisionFont GetFont()
        {
            return FontManager.GetVisionFont(FontName);
        }
    }
}
