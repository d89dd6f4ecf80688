/*
 * A scrolling list of text presets, whose rows are copies of one hidden template row filled from
 * VisionApp.assets.TextPresets.
 */
using UnityEngine;

/// <summary>
/// 文字预设列表: 显示 VisionApp.assets.TextPresets, 每个预设一行
/// </summary>
public class TextPrefabList : InfinityScrollDragableListBase<VisionTextPreset>
{
    public static TextPrefabList single { get; private set; }

    [SerializeField] TextPrefab Prefab;

    protected override void Awake()
    {
        base.Awake();
        // The most recently woken list becomes the single static handle.
        single = this;
    }

    protected override void Start()
    {
        // The template row is hidden, so only the copies made by CreateItemPreview appear.
        Prefab.gameObject.SetActive(false);
        base.Start();
    }

    public override InfinityScrollDragableItem<VisionTextPreset> CreateItemPreview()
    {
        return Instantiate(Prefab, transform);
    }

    public override VisionTextPreset[] GetData()
    {
        return VisionApp.assets.TextPresets.ToArray();
    }
}
