/*
 * Fills the image panel's list with the project's current image assets whenever ReDraw is called.
 */
using UnityEngine;

/// <summary>
/// 图片面板的内容: 显示项目中的图片资产
/// </summary>
public class ImageItemsContainer : MonoBehaviour
{
    [SerializeField] ImageCollectionList List;

    public void ReDraw()
    {
        List.Display(VisionApp.assets.GetImages());
    }
}
