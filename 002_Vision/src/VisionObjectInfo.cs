namespace Vision.Module
{
    /// <summary>
    /// 三维物体的来源: 资源包名和其中预制体的名字, 以及缩略图
    /// </summary>
    public class VisionObjectInfo
    {
        public string BundleName { get; set; }
        public string AssetName { get; set; }
        /// <summary>
        /// Base64 of the preview image.
        /// </summary>
        public string Thumbnail { get; set; }
    }
}
