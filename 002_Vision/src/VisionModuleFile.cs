/*
 * A file of a module, given by its path and its name.
 */
namespace Vision.Module
{
    /// <summary>
    /// 模块里的一个文件
    /// </summary>
    public class VisionModuleFile
    {
        public string Path { get; set; }
        public string Name { get; set; }
    }
}
