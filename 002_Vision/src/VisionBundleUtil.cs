using Vision.Assets;

/// <summary>
/// 用于处理vBundle
/// </summary>
public class VisionBundleUtil
{
    /// <summary>
    /// 查找并加载vBundle
    /// </summary>
    /// <param name="packName">名字</param>
    /// <returns></returns>
    internal static vBundle GetvBundleByName(string packName)
    {
        // Returns null when the local resource manager has no file of that name; callers must
        // check.
        if(LocalResourceManager.TryRequestFileByName(packName, out string file))
        {
           return vBundle.CreateFromFile(file);
        }
        return null;
    }
}
