// Stands in for the Unity engine: Renderer (it keeps its material and probe settings; nothing is
// drawn).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }

        public LightProbeUsage lightProbeUsage { get; set; }

        public ReflectionProbeUsage reflectionProbeUsage { get; set; }
    }
}
