/*
 * Shows one image asset's thumbnail in the list and turns a press-and-release into a drop:
 * pressing over the item shows the drag preview and arms Runup, and releasing hides the preview
 * and, if armed over the editor area, builds a new image from the asset.
 */
using UnityEngine;
using UnityEngine.UI;
using VisionManager.Assets.Image;

public class ImageDragablePreviewItem : InfinityScrollDragableItem<ImageAsset>
{
    [SerializeField]
    ImageCollectionList controller;
    public RawImage Image;
    bool Runup;
    protected override void Start()
    {
        OverrideTarget(transform as RectTransform);
    }
    internal override void SetData(int key, ImageAsset value)
    {
        DataIndex = key;
        Data = value;
        Image.texture = value.Thumbnail;
    }
    protected override void Update()
    {
        // Inactive while the local image panel is off.
        if (!EditorPanel<LocalImageCollectionsPanel>.instance.isOn)
            return;

        if (!DownInVisibleArea)
        {
            rect.anchoredPosition = controller.GetIndexLocation(DataIndex);
        }
        if (MouseOn && UserInputUtility.GetDown(0))
        {
            DragDropDisplay.SetOn(Image.texture, 1f);
            Runup = true;
        }
        if (UserInputUtility.GetUp(0))
        {
            DragDropDisplay.SetOff();
            if (VisionApp.MouseInEditorArea && Runup)
            {
                VisionApp.Editor.BuildNewImage(Data);
            }
            Runup = false;
        }
    }
}
