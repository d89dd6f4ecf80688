// Stands in for the Unity engine: UnityEngine.UI.Image (its members are Graphic's).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
    }
}
