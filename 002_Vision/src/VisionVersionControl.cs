namespace Vision.Module
{
    /// <summary>
    /// 项目的版本信息
    /// </summary>
    public class VisionVersionControl
    {
    }
}
