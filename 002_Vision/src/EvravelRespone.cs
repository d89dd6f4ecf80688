/// <summary>
/// 素材服务器返回的一页数据
/// </summary>
public class EvravelRespone
{
    public GraphicAssetsRequest[] data;
}
