/// <summary>
/// 在线素材目录的一行: 编号, 名称和缩略图的地址
/// </summary>
public class GraphicAssetsRequest
{
    public int id;
    public string title;
    public string thumbnail;
}
