using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// 文本的排版和阴影样式; 间距以字号为单位 (面板上的数值)
    /// </summary>
    public class VisionTextStyle
    {
        /// <summary>
        /// A TextAlignmentOptions value; 0 means unset and is shown as top left.
        /// </summary>
        public int Alignment { get; set; }
        /// <summary>
        /// A FontStyles value.
        /// </summary>
        public int FontStyle { get; set; }
        public float CharSpacing { get; set; }
        public float LineSpacing { get; set; }
        public bool HasShadow { get; set; }
        public Color ShadowColor { get; set; }
        /// <summary>
        /// x is the shadow distance and y its angle (the underlay offsets).
        /// </summary>
        public Vector2 ColorOffset { get; set; }
        /// <summary>
        /// The underlay dilate plus one, so 0 means no shadow was set up.
        /// </summary>
        public float ColorSize { get; set; }
        public float Softness { get; set; }
    }
}
