namespace Vision.Module
{
    /// <summary>
    /// 项目使用的模板
    /// </summary>
    public class VisionTemplate
    {
    }
}
