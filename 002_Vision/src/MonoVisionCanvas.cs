using UnityEngine;
using Vision.Manager;
using Vision.Module;

/// <summary>
/// A canvas, one page of the presentation: its items stand under it, and the camera looks at
/// them from the canvas's observation point.
/// </summary>
public class MonoVisionCanvas : MonoVisionItem
{
    private VisionCanvas canvas;

    /// <summary>
    /// A locked canvas cannot be moved.
    /// </summary>
    public bool Locked => canvas.Locked;

    /// <summary>
    /// Set once the canvas is destroyed, so lists that still hold it can pass it over.
    /// </summary>
    public bool MarkAsDestroyed { get; private set; }

    /// <summary>
    /// The canvas's place in the order of pages.
    /// </summary>
    public int DisplayIndex => canvas.GroupIndex;

    public void SetVisionCanvas(VisionCanvas data)
    {
        canvas = data;
        name = "Canvas " + data.GroupIndex;
    }

    public VisionCanvas GetCanvasItem() => canvas;

    protected override void OnDestroy()
    {
        MarkAsDestroyed = true;
        base.OnDestroy();
    }

    /// <summary>
    /// In front of the canvas, looking along its forward axis, as far back as the canvas is high,
    /// so the whole page is in view.
    /// </summary>
    public override VirtualTransform GetObservationPoint()
    {
        VirtualTransform point = VirtualTransform.FromTransform(transform);
        point.Position = transform.position - transform.forward * (Rect.sizeDelta.y * transform.localScale.y);
        return point;
    }

    public override void Flush()
    {
        canvas.HierarchyIndex = transform.GetSiblingIndex();
        canvas.location.ReadFromTransform(transform);
    }

    /// <summary>
    /// A copy of the page beside it: the canvas gets its own saved data, and each item on it
    /// clones itself onto the copy, so every copied element has data of its own.
    /// </summary>
    public override MonoVisionItem Clone()
    {
        Flush();
        MonoVisionItem[] items = GetComponentsInChildren<MonoVisionItem>();
        MonoVisionCanvas copy = Instantiate(VisionResourceUtility.Prefab_Canvas, transform.parent);
        copy.SetVisionCanvas(SerializeHelper.SerializeClone(canvas));
        copy.canvas.GenerateUid("canvas_");
        VisionHelper.FromData(copy.transform, canvas.location);
        foreach (MonoVisionItem item in items)
        {
            if (item != this)
            {
                item.Clone().transform.SetParent(copy.transform);
            }
        }
        return copy;
    }

    public override string GetUid() => canvas.uid;
}
