/*
 * Holds a library shape template's size and stroke style as plain properties.
 */
namespace Vision.Assets
{
    /// <summary>
    /// 形状库里的一个形状模板: 大小和线条样式
    /// </summary>
    public class SVGShape
    {
        public float width { get; set; }
        public float height { get; set; }
        public StrokeStyle Style { get; set; }
    }
}
