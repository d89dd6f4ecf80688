using System;

/// <summary>
/// 一个矢量形状的描述: 类型, 大小和样式, 绘制成贴图显示
/// </summary>
[Serializable]
public class SVGModule
{
    public float Width { get; set; }
    public float Height { get; set; }
    public StrokeStyle Style { get; set; }
    public string Config { get; set; }
    /// <summary>
    /// The shape type name, e.g. SvgShape_DoubleArrowHorizontal.
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// False for null, so a missing module can be tested like a Unity object.
    /// </summary>
    public static implicit operator bool(SVGModule module)
    {
        return !ReferenceEquals(module, null);
    }
}
