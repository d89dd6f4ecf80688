/*
 * Shows one draggable SVG shape thumbnail. SetSVG builds a small black-stroked SVGModule and
 * renders it into the RawImage. Pressing the thumbnail starts a drag preview, and the next pointer
 * release anywhere hands an enlarged copy to the editor.
 */
using HinxCor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using HinxCor.Win32;
using System.Windows.Forms;

public class SVGShapeItem : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// This field is shared by every item, so at most one drag is active at a time. Whichever
    /// item's Update first sees the release performs the drop and clears the field, so the drop
    /// runs once.
    /// </summary>
    static SVGShapeItem draggingItem;

    [SerializeField] RawImage image;
    SVGModule Shape;


    void Update()
    {
        if (draggingItem && UserInputUtility.GetUp())
        {
            DragDropDisplay.SetOff();
            draggingItem.OnDropSVG();
            draggingItem = null;
        }
    }

    void OnDropSVG()
    {
        // Cloning keeps the editor's shape separate from this thumbnail's template. Scaling by 10
        // turns a 24x24 thumbnail into a 240x240 shape.
        SVGModule shape = SerializeHelper.SerializeClone(Shape);
        shape.Width *= 10;
        shape.Height *= 10;

        VisionApp.Editor.CreateSVG(shape);
    }

    internal void SetSVG(string shapeType)
    {
        this.name = shapeType;
        Vector2 size = GetSize(shapeType);
        SVGModule shape = new SVGModule()
        {
            Width = size.x,
            Height = size.y,
            Config = string.Empty,
            Style = new StrokeStyle()
            {
                color = Color.black,
                fill = default,
                LineJoin = SvgStrokeLineJoin.round,
                Opacity = 1,
                Width = 1.5f
            },
            Type = shapeType
        };
        this.Shape = shape;

        // Renders at the thumbnail's pixel size from GetSize. SetNativeSize then makes the
        // RawImage match that texture.
        image.texture = SvgUtil.DrawSVG(SvgUtil.ToSVGXML(Shape), (uint)size.x, (uint)size.y,
            default(Color), true);
        image.SetNativeSize();
    }

    private Vector2 GetSize(string shapeType)
    {
        if (shapeType.Equals("SvgShape_DoubleArrowHorizontal"))
            return new Vector2(24, 16);
        if (shapeType.Equals("SvgShape_DoubleArrowVertical"))
            return new Vector2(16, 24);
        return new Vector2(24, 24);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        DragDropDisplay.SetOn(image.texture, 1f);
        draggingItem = this;
    }
}
