/*
 * Holds a shape's stroke and fill. SvgUtil takes stroke alpha from Opacity and fill alpha from
 * fill.a.
 */
using UnityEngine;

/// <summary>
/// 形状的线条和填充样式; 线条透明度单独保存在 Opacity
/// </summary>
public class StrokeStyle
{
    public Color color { get; set; }
    public Color fill { get; set; }
    public SvgStrokeLineJoin LineJoin { get; set; }
    public float Opacity { get; set; }
    public float Width { get; set; }
}
