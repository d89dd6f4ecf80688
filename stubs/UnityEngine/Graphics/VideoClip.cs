// Stands in for the Unity engine: UnityEngine.Video. The scripts import the namespace and use none
// of it; this one asset type makes the namespace exist.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }
}
