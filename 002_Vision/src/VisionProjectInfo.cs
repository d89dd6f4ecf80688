/*
 * Basic information about the project; it holds only the project's name.
 */
namespace Vision.Module
{
    /// <summary>
    /// 项目的基本信息
    /// </summary>
    public class VisionProjectInfo
    {
        public string ProjectName { get; set; }
    }
}
