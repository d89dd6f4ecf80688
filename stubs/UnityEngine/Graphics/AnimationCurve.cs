// Stands in for the Unity engine: AnimationCurve (only the type of a serialized field).
namespace UnityEngine
{
    public class AnimationCurve
    {
    }
}
