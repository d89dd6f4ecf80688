/// <summary>
/// 线条拐角的样式, 与SVG的 stroke-linejoin 同名
/// </summary>
public enum SvgStrokeLineJoin
{
    miter,
    round,
    bevel,
    inherit
}
