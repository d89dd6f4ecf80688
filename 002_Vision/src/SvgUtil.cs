/*
 * Turns an SVGModule into SVG markup. The ellipse type becomes an ellipse element, and every other
 * type looks up a unit-box outline whose points are scaled to the module's width and height. The
 * style then becomes stroke and fill attributes. DrawSVG returns a texture of the requested size
 * whose name carries that markup.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// 把形状模块写成SVG文本, 再绘制成贴图
/// </summary>
public static class SvgUtil
{
    /// <summary>
    /// Outline of each polygon shape type as points in a unit box (x to the right, y down).
    /// SvgShape_Ellipse is drawn as an ellipse.
    /// </summary>
    static readonly Dictionary<string, string> Outlines = new Dictionary<string, string>()
    {
        { "SvgShape_Rectangle", "0,0 1,0 1,1 0,1" },
        { "SvgShape_Triangle", "0.5,0 1,1 0,1" },
        { "SvgShape_Diamond", "0.5,0 1,0.5 0.5,1 0,0.5" },
        { "SvgShape_Pentagon", "0.5,0 1,0.38 0.81,1 0.19,1 0,0.38" },
        { "SvgShape_Hexagon", "0.25,0 0.75,0 1,0.5 0.75,1 0.25,1 0,0.5" },
        { "SvgShape_Star", "0.5,0 0.61,0.35 0.98,0.35 0.68,0.57 0.79,0.91 0.5,0.7 0.21,0.91 0.32,0.57 0.02,0.35 0.39,0.35" },
        { "SvgShape_ArrowRight", "0,0.3 0.6,0.3 0.6,0 1,0.5 0.6,1 0.6,0.7 0,0.7" },
        { "SvgShape_ArrowLeft", "1,0.3 0.4,0.3 0.4,0 0,0.5 0.4,1 0.4,0.7 1,0.7" },
        { "SvgShape_ArrowUp", "0.3,1 0.3,0.4 0,0.4 0.5,0 1,0.4 0.7,0.4 0.7,1" },
        { "SvgShape_ArrowDown", "0.3,0 0.3,0.6 0,0.6 0.5,1 1,0.6 0.7,0.6 0.7,0" },
        { "SvgShape_DoubleArrowHorizontal", "0,0.5 0.3,0 0.3,0.3 0.7,0.3 0.7,0 1,0.5 0.7,1 0.7,0.7 0.3,0.7 0.3,1" },
        { "SvgShape_DoubleArrowVertical", "0.5,0 1,0.3 0.7,0.3 0.7,0.7 1,0.7 0.5,1 0,0.7 0.3,0.7 0.3,0.3 0,0.3" },
    };

    /// <summary>
    /// 按类型, 大小和样式生成SVG; 图形向内缩进半个线宽, 线条不会被裁掉
    /// </summary>
    public static string ToSVGXML(SVGModule module)
    {
        var style = module.Style;
        // The stroke is centred on the path, so pulling the shape in by half its width keeps the
        // whole line inside the viewBox.
        float w = module.Width, h = module.Height, inset = style.Width / 2;
        var svg = new StringBuilder();
        // The invariant culture writes decimals with a dot, as SVG requires, whatever the
        // machine's locale.
        svg.AppendFormat(CultureInfo.InvariantCulture,
            "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{0}\" height=\"{1}\" viewBox=\"0 0 {0} {1}\">", w, h);
        if (module.Type == "SvgShape_Ellipse")
        {
            svg.AppendFormat(CultureInfo.InvariantCulture, "<ellipse cx=\"{0}\" cy=\"{1}\" rx=\"{2}\" ry=\"{3}\"",
                w / 2, h / 2, w / 2 - inset, h / 2 - inset);
        }
        else
        {
            svg.Append("<polygon points=\"");
            // A Type missing from Outlines throws KeyNotFoundException here. With width 100,
            // height 50 and stroke 4 (inset 2), the rectangle point 1,1 becomes 2+1*96=98 and
            // 2+1*46=48.
            foreach (var point in Outlines[module.Type].Split(' '))
            {
                var xy = point.Split(',');
                svg.AppendFormat(CultureInfo.InvariantCulture, "{0},{1} ",
                    inset + float.Parse(xy[0], CultureInfo.InvariantCulture) * (w - 2 * inset),
                    inset + float.Parse(xy[1], CultureInfo.InvariantCulture) * (h - 2 * inset));
            }
            // Removes the space left after the last point before the attribute's closing quote.
            svg.Length--;
            svg.Append('"');
        }
        // LineJoin is written by its enum name, and the stroke colour's own alpha is ignored in
        // favour of Opacity.
        svg.AppendFormat(CultureInfo.InvariantCulture,
            " stroke=\"{0}\" stroke-opacity=\"{1}\" stroke-width=\"{2}\" stroke-linejoin=\"{3}\" fill=\"{4}\" fill-opacity=\"{5}\"/></svg>",
            ToHex(style.color), style.Opacity, style.Width, style.LineJoin, ToHex(style.fill), style.fill.a);
        return svg.ToString();
    }

    private static string ToHex(Color c)
    {
        return "#" + ToByte(c.r) + ToByte(c.g) + ToByte(c.b);
    }

    private static string ToByte(float channel)
    {
        // Clamps the channel to 0..1 and rounds it to two lowercase hex digits. For example, 0.5
        // gives 127.5, which rounds to 128 and is written 80.
        return ((int)System.Math.Round(Mathf.Clamp01(channel) * 255)).ToString("x2");
    }

    /// <summary>
    /// 把SVG绘制成指定大小的贴图. The engine stand-in draws nothing: the texture has the asked
    /// size and keeps the SVG text as its name.
    /// </summary>
    public static Texture2D DrawSVG(string svgXml, uint width, uint height, Color background, bool flag)
    {
        return new Texture2D((int)width, (int)height) { name = svgXml };
    }

    public static Texture2D DrawSVG(string svgXml, Vector2 size)
    {
        // Casting truncates a fractional size, so 99.7 becomes 99 pixels. The background is passed
        // as default(Color).
        return DrawSVG(svgXml, (uint)size.x, (uint)size.y, default(Color), true);
    }
}
