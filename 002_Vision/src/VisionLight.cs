using Vision.Module;

/// <summary>
/// 太阳光的保存数据: 位置和灯光参数
/// </summary>
public class VisionLight
{
    public VisionLocation location { get; set; }
    public VisionLightInfo light { get; set; }
}
