// Stands in for the Unity engine: UnityEngine.Rendering.LightProbeUsage.
namespace UnityEngine.Rendering
{
    public enum LightProbeUsage
    {
        Off = 0
    }
}
