// Stands in for the Unity engine: UnityEngine.TextCore.LowLevel.GlyphRenderMode.
namespace UnityEngine.TextCore.LowLevel
{
    public enum GlyphRenderMode
    {
        SDFAA_HINTED,
        SDFAA
    }
}
