/*
 * Provides a vector shape item whose Size is stored in its SVGModule, with width as x and height
 * as y. Reading Size returns z as 0 and needs a module set. Writing Size ignores z and does
 * nothing without a module. Each constructor generates a prefixed uid, and the module is either
 * passed in, built from an SVGShape's size and style, or left unset.
 */
using UnityEngine;
using Vision.Assets;
using Vision.Manager;
using Vision.Module;
public class VisionShape : VisionItem
{

    public override Vector3 Size
    {
        get => GetSize();
        set => SetSize(value);
    }
    private void SetSize(Vector3 value)
    {
        if (!svgModule)
            return;
        svgModule.Width = value.x;
        svgModule.Height = value.y;
    }
    private Vector3 GetSize()
    {
        return new Vector2(svgModule.Width, svgModule.Height);
    }
    public VisionShape()
    {
        GenerateUid("svgShape_");
    }
    public VisionShape(SVGModule shape)
    {
        GenerateUid("svgshape_");
        this.svgModule = shape;

    }
    /// <summary>
    /// The module takes its height, width and style from the shape. config defaults to an empty
    /// string.
    /// </summary>
    public VisionShape(SVGShape shape, string type, string config = "")
    {
        GenerateUid("svgshape_");
        this.svgModule = new SVGModule()
        {
            Height = shape.height,
            Width = shape.width,
            Style = shape.Style,
            Config = config,
            Type = type
        };
    }
    public SVGModule svgModule { get; set; }

    internal void Flush()
    {
        svgModule.Width = this.Size.x;
        svgModule.Height = this.Size.y;
    }
}
