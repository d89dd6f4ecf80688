// Stands in for the Unity engine: Font, a named font file asset.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
