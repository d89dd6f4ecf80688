/*
 * Holds a skybox's names and its Base64 bundle, which SkyboxData.CreateFromMemory decodes.
 */
namespace Vision.Module
{
    /// <summary>
    /// 项目使用的天空盒, 资源包数据以Base64保存
    /// </summary>
    public class SkyboxInfo
    {
        public string Name { get; set; }
        public string fileName { get; set; }
        public string AssetsBundleData { get; set; }
    }
}
