using UnityEngine;
using UnityEngine.UI;
using Vision.Module;

/// <summary>
/// An image on a canvas: a raw image showing the project image its saved item names by CRC.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class MonoVisionImage : MonoVisionItem
{
    private VisionImage image;

    public VisionImage Image => image;

    public RawImage RawImage => GetComponent<RawImage>();

    /// <summary>
    /// Ends a drag resize on mouse release, closing the undo record the resize tool opened.
    /// </summary>
    private void Update()
    {
        if (UserInputUtility.GetUp(0) && lockSize)
        {
            lockSize = false;
            EndRecord();
        }
    }

    /// <summary>
    /// Shows the image, colour and size of the saved item; with syncLocation its saved place too.
    /// </summary>
    public void SetVisionImage(VisionImage img, bool syncLocation)
    {
        image = img;
        RawImage.texture = VisionApp.assets.GetImage(img.ImageCRC)?.Get();
        RawImage.color = img.Color;
        Rect.sizeDelta = img.SizeDelta;
        if (syncLocation)
        {
            VisionHelper.FromData(transform, img.location);
        }
        name = "Image " + img.ImageCRC;
    }

    /// <summary>
    /// Mirrors the image left to right through the sign of its x scale, which is saved with it.
    /// </summary>
    public void SetHorizonFlip()
    {
        Vector3 scale = transform.localScale;
        scale.x = -scale.x;
        transform.localScale = scale;
    }

    public void SetVerticalFlip()
    {
        Vector3 scale = transform.localScale;
        scale.y = -scale.y;
        transform.localScale = scale;
    }

    public override void Flush()
    {
        image.HierarchyIndex = transform.GetSiblingIndex();
        image.location.ReadFromTransform(transform);
        image.SizeDelta = Rect.sizeDelta;
        image.Color = RawImage.color;
    }

    public override MonoVisionItem Clone()
    {
        var copy = Instantiate(this, transform.parent);
        copy.image = SerializeHelper.SerializeClone(image);
        copy.image.GenerateUid("image_");
        return copy;
    }

    public override string GetUid() => image.uid;

    public override VirtualTransform GetObservationPoint()
    {
        return transform.GetComponentInParent<MonoVisionCanvas>().GetObservationPoint();
    }
}
