/*
 * Feeds image assets to the drag-scroll list base: Display replaces the list and calls Redisplay,
 * and CreateItemPreview clones the prefab under this transform.
 */
using HinxCor;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VisionManager.Assets.Image;

public class ImageCollectionList : InfinityScrollDragableListBase<ImageAsset>
{
    [SerializeField] ImageDragablePreviewItem Prefab;
    List<ImageAsset> imgs = new List<ImageAsset>();
    protected override void Start()
    {
        Prefab.gameObject.SetActive(false);
    }
    public override InfinityScrollDragableItem<ImageAsset> CreateItemPreview()
    {
        return Instantiate(Prefab, transform);
    }
    public override ImageAsset[] GetData()
    {
        return imgs.ToArray();
    }
    public void Display(List<ImageAsset> imgs)
    {
        // Keeps the caller's list itself, not a copy.
        this.imgs = imgs;
        Redisplay();
    }
}
