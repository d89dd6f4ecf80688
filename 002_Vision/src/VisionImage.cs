/*
 * Saved data of an image element, which refers to its image asset by CRC; a new image gets an
 * image_ uid and an opaque white colour.
 */
using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// 图片元素的保存数据, 通过CRC引用图片资产
    /// </summary>
    public class VisionImage : VisionItem
    {
        public string ImageCRC { get; set; }
        public Vector2 SizeDelta { get; set; }
        public Color Color { get; set; }

        public VisionImage()
        {
            GenerateUid("image_");
            Color = new Color(1, 1, 1, 1);
        }
    }
}
