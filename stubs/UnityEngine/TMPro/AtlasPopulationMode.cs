// Stands in for the Unity engine: TextMesh Pro's TMPro.AtlasPopulationMode.
namespace TMPro
{
    public enum AtlasPopulationMode
    {
        Dynamic = 1
    }
}
