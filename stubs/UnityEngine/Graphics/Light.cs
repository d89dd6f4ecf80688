// Stands in for the Unity engine: Light (its colour and intensity are kept; nothing is lit).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public float intensity { get; set; } = 1f;
    }
}
