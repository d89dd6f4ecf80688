/// <summary>
/// 序列化相关的辅助方法
/// </summary>
public static class SerializeHelper
{
    /// <summary>
    /// 深拷贝: 转成json再读回一个新的对象
    /// </summary>
    public static T SerializeClone<T>(T obj)
    {
        return VisionHelper.ToObject<T>(VisionHelper.ToJson(obj));
    }
}
