using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 虚拟滚动列表: 只为可见的几行创建预览, 滚动时把数据重新填入这些预览. Rows are
/// VerticalScrollFixed pixels apart, the first at the top of the list's rect.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public abstract class InfinityScrollDragableListBase<T> : MonoBehaviour
{
    readonly List<InfinityScrollDragableItem<T>> items = new List<InfinityScrollDragableItem<T>>();
    float scroll;
    bool downInside;

    /// <summary>
    /// Read from the transform, so a subclass's Awake need not call the base's.
    /// </summary>
    public RectTransform rect => transform as RectTransform;

    /// <summary>
    /// Pixels scrolled for each notch of the wheel.
    /// </summary>
    protected virtual float MouseSensitive => 20f;

    /// <summary>
    /// The height of one row.
    /// </summary>
    protected virtual float VerticalScrollFixed => 100f;

    /// <summary>
    /// The pointer is over the list's rect.
    /// </summary>
    public virtual bool MouseOn => InfinityScrollDragableItem<T>.Contains(rect, UserInputUtility.MousePositionv2);

    /// <summary>
    /// The mouse button is held after a press that began over the list.
    /// </summary>
    public bool DownInVisibleArea => downInside && UserInputUtility.Get(0);

    public abstract InfinityScrollDragableItem<T> CreateItemPreview();

    public abstract T[] GetData();

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
        Redisplay();
    }

    void Update()
    {
        if (UserInputUtility.GetDown(0))
        {
            downInside = MouseOn;
        }
        MouseScroll(true);
    }

    /// <summary>
    /// Where the row of the index stands now, in the list's space.
    /// </summary>
    public Vector2 GetIndexLocation(int index)
    {
        return new Vector2(0, (rect.sizeDelta.y - VerticalScrollFixed) / 2 - index * VerticalScrollFixed + scroll);
    }

    /// <summary>
    /// Reads the data again and fills the previews of the rows in view, making more previews when
    /// more rows fit; the previews left over are hidden.
    /// </summary>
    public void Redisplay()
    {
        T[] data = GetData();
        scroll = Mathf.Clamp(scroll, 0, System.Math.Max(0, data.Length * VerticalScrollFixed - rect.sizeDelta.y));
        int first = (int)(scroll / VerticalScrollFixed);
        int shown = System.Math.Min(data.Length - first, (int)System.Math.Ceiling(rect.sizeDelta.y / VerticalScrollFixed) + 1);
        while (items.Count < shown)
        {
            InfinityScrollDragableItem<T> item = CreateItemPreview();
            if (item == null)
            {
                break;
            }
            item.List = this;
            items.Add(item);
        }
        for (int i = 0; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(i < shown);
            if (i < shown)
            {
                items[i].SetData(first + i, data[first + i]);
                items[i].rect.anchoredPosition = GetIndexLocation(first + i);
            }
        }
    }

    /// <summary>
    /// Scrolls by the wheel's turn; with onlyMouseOn, only while the pointer is over the list.
    /// </summary>
    protected void MouseScroll(bool onlyMouseOn)
    {
        float wheel = UserInputUtility.GetMouseWheel();
        if (wheel != 0 && (!onlyMouseOn || MouseOn))
        {
            scroll -= wheel * 10 * MouseSensitive;
            Redisplay();
        }
    }
}
