// Stands in for the Unity engine: Skybox, the sky material of its camera.
namespace UnityEngine
{
    public class Skybox : Behaviour
    {
        public Material material { get; set; }
    }
}
