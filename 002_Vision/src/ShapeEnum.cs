using System.Collections.Generic;

/// <summary>
/// 形状面板的形状列表: 分组标题和每组的形状类型名
/// </summary>
public static class ShapeEnum
{
    static Dictionary<string, List<string>> shapes;

    /// <summary>
    /// True once GetShapes has built the list.
    /// </summary>
    public static bool ShapeIsReady => shapes != null;

    /// <summary>
    /// The shape type names by group title, built on the first call.
    /// </summary>
    public static Dictionary<string, List<string>> GetShapes()
    {
        if (shapes == null)
        {
            shapes = new Dictionary<string, List<string>>
            {
                { "基本形状", Names("Rectangle", "Ellipse", "Triangle", "Diamond", "Pentagon", "Hexagon", "Star") },
                { "箭头", Names("ArrowRight", "ArrowLeft", "ArrowUp", "ArrowDown", "DoubleArrowHorizontal", "DoubleArrowVertical") },
            };
        }
        return shapes;
    }

    static List<string> Names(params string[] shapeNames)
    {
        return new List<string>(System.Array.ConvertAll(shapeNames, n => "SvgShape_" + n));
    }
}
