// Stands in for the Unity engine: UnityEngine.UI.RawImage, a graphic showing a texture.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        // Sizes the rect to the texture's pixel size.
        public override void SetNativeSize()
        {
            if (texture)
            {
                rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
            }
        }
    }
}
