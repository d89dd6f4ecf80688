using UnityEngine;

/// <summary>
/// 虚拟滚动列表中的一个预览; 列表用 SetData 填入一行数据
/// </summary>
[RequireComponent(typeof(RectTransform))]
public abstract class InfinityScrollDragableItem<T> : MonoBehaviour
{
    RectTransform target;

    internal InfinityScrollDragableListBase<T> List { get; set; }

    public T Data { get; set; }

    public int DataIndex { get; set; }

    /// <summary>
    /// The rect that is placed and hit-tested: the item's own unless overridden.
    /// </summary>
    public RectTransform rect => target ? target : transform as RectTransform;

    /// <summary>
    /// The pointer is over the item where the list shows it.
    /// </summary>
    public bool MouseOn => List.MouseOn && Contains(rect, UserInputUtility.MousePositionv2);

    public bool DownInVisibleArea => List.DownInVisibleArea;

    internal abstract void SetData(int key, T value);

    public void OverrideTarget(RectTransform rectTransform)
    {
        target = rectTransform;
    }

    protected virtual void Start()
    {
        rect.anchoredPosition = List.GetIndexLocation(DataIndex);
    }

    /// <summary>
    /// Follows the list's scrolling.
    /// </summary>
    protected virtual void Update()
    {
        rect.anchoredPosition = List.GetIndexLocation(DataIndex);
    }

    /// <summary>
    /// The screen point is inside the rect; UI objects stand in screen pixels, pivot at the centre.
    /// </summary>
    internal static bool Contains(RectTransform r, Vector2 point)
    {
        Vector2 offset = point - (Vector2)r.position;
        return Mathf.Abs(offset.x) <= r.sizeDelta.x / 2 && Mathf.Abs(offset.y) <= r.sizeDelta.y / 2;
    }
}
