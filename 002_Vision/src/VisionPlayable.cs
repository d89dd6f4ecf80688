/*
 * A saved scene object: the bundle and asset it comes from, and its location. The constructor sets
 * both to new instances, so neither starts out null.
 */
namespace Vision.Module
{
    /// <summary>
    /// 场景中的三维物体, 由资源包里的预制体实例化
    /// </summary>
    public class VisionPlayable
    {
        public VisionObjectInfo ObjectInfo { get; set; }
        public VisionLocation location { get; set; }

        public VisionPlayable()
        {
            ObjectInfo = new VisionObjectInfo();
            location = new VisionLocation();
        }
    }
}
