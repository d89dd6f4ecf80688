/*
 * Shows a vector shape as a raster texture on a UI RawImage and keeps the shape's data in step
 * with the on-screen rectangle. SetShape sizes and draws it. While lockSize is set, holding button
 * 0 redraws at most every 0.2 s. Releasing the button commits the size, redraws and closes the
 * undo record that BeginRecord opened. The style getters and setters work on the shape's SVG
 * style, and Flush copies sibling index, location and size back into the shape.
 */
using Battlehub.Utils;
using HinxCor.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;
using Vision.Module;


public class MonoVisionSVG : MonoVisionItem
{
    private RawImage display;
    public VisionShape   Shape { get; set; }
    public SVGModule module  => Shape?.svgModule;
    public RawImage RawImage
    { 
        get
        {
            if (!display)
            {
                display = GetComponent<RawImage>();
            }
            return display;
        }
    }

    private void Update()
    {
        // A release of button 0 while lockSize is set commits the resize.
        if (UserInputUtility.GetUp(0) &&  lockSize)
        {
            UnlockSize();
        }
    }
    private float lockRedrawTime;
    private void FixedUpdate()
    {
        // lockRedrawTime throttles rasterising: a redraw at time 5.0 blocks the next one until
        // after 5.2.
        if (lockSize && UserInputUtility.Get(0) && lockRedrawTime < Time.time)
        {
            lockRedrawTime = Time.time + 0.2f;
            Shape.Size = GetSize();
            Redraw();

        }
    }

    private void UnlockSize()
    {
        lockSize = false;
        Shape.Size = GetSize();

        Redraw();
        EndRecord();
    }

    internal void ReDraw() => Redraw();

    public void SetShape(VisionShape shape, bool syncLocation = true)
    {
        // The name is the shape type plus the current second in hex; second 42 gives the suffix
        // 2A.
        name = shape.svgModule.Type +"_"+ (DateTime.Now.Second % 255).ToString("X");
        Shape = shape;
        SetSize(shape.Size);
        Redraw();
        if (syncLocation)
        {
            VisionHelper.FromData(transform, shape.location);
        }
    }

    void Redraw()
    {
        if (Shape == null) { Debug.LogWarningFormat("{0}的shape对象为空，无法渲染", name); return; }
        // Rebuilds the texture from the SVG XML every call, so each redraw costs a full
        // rasterisation; the texture drawn before is destroyed.
        Destroy(RawImage.texture);
        RawImage.texture = SvgUtil.DrawSVG(SvgUtil.ToSVGXML(Shape.svgModule), Shape.Size);
    }

    /// <summary>
    /// Shape sizes are 1000 times sizeDelta: a size of (500, 300) becomes sizeDelta (0.5, 0.3), and
    /// GetSize reverses this.
    /// </summary>
    public void SetSize( Vector2 value) => Rect.sizeDelta = value / 1000f;

    public Vector2 GetSize() => Rect.sizeDelta * 1000f;

    public override MaskableGraphic GetGraphic() => RawImage;

    public override MonoVisionItem Clone()
    {
        var SVG = Instantiate(this);
        var ns = SerializeHelper.SerializeClone(Shape);
        SVG.Shape= ns;
        // The copy draws a texture of its own, so a redraw of either leaves the other's alone.
        SVG.RawImage.texture = null;
        SVG.Redraw();
        // Only the copied shape gets a new uid, so the original keeps its own.
        ns.GenerateUid("svg_shape_");
        return SVG;
    }

    public override void Flush()
    {
        Shape.HierarchyIndex= transform.GetSiblingIndex();
        Shape.Flush();
        Shape.location.ReadFromTransform(transform);
        Shape.Size = GetSize();
    }

    internal Color GetLineColor() => module.Style.color;

    internal Color GetFillColor() => module.Style.fill;

    internal float GetFillAlpha() => module.Style.fill.a;

    internal void SetLineWidth(float arg0) => module.Style.Width = arg0;

    internal SvgStrokeLineJoin GetLineJoinType() => module.Style.LineJoin;

    internal float GetLineAlpha() => module.Style.Opacity;

    internal void SetJoinType(SvgStrokeLineJoin svgStrokeLineJoin) => module.Style.LineJoin = svgStrokeLineJoin;

    /// <summary>
    /// Color is a struct, so the alpha is changed on a copy and the whole color is written back.
    /// </summary>
    internal void SetFillAlpha(float arg0)
    {
        Color c = module.Style.fill;
        c.a = arg0;
        module.Style.fill = c;
    }

    internal void SetFillColor(Color arg0) => module.Style.fill = arg0;

    internal void SetLineAlpha(float c) => module.Style.Opacity = c;

    /// <summary>
    /// Line colour is stored opaque; line transparency is held separately in Style.Opacity (see
    /// SetLineAlpha).
    /// </summary>
    internal void SetLineColor(Color arg0)
    {
        arg0.a = 1;
        module.Style.color = arg0;
    }

    internal float GetLineWidth()=> module.Style.Width;

    public override VirtualTransform GetObservationPoint()
    {
        return base.transform.GetComponentInParent<MonoVisionCanvas>().GetObservationPoint();
    }

    internal override void BeginRecord()
    {
        VisionApp.History.BeginRecord();
        // The size is recorded under the key monosvg_item_rect, and EndRecord uses the same key to
        // pair the before value with the after value.
        VisionApp.History.BeginRecordValue(Rect, Strong.PropertyInfo((RectTransform item) => item.sizeDelta, "monosvg_item_rect"));
        VisionApp.History.BeginRecordTransform(transform, null, -1);
    }

    internal override void EndRecord()
    {
        VisionApp.History.EndRecordValue(Rect, Strong.PropertyInfo((RectTransform item) => item.sizeDelta, "monosvg_item_rect"));
        VisionApp.History.EndRecordTransform(transform, null, -1);
        VisionApp.History.EndRecord();
    }

    public override string GetUid()=>Shape.uid;
}
