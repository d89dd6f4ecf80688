/*
 * Writes cached bundle bytes into a zip under the encoded bundle name, once per name. An existing
 * entry counts as success, and any exception returns false.
 */
using Ionic.Zip;
using Vision.Manager;

public class ifbh_VisionAppBundleCacheHandler : IFsvBundleHandler
{
    public bool CouldHandle(string bundleName)=>VisionApp.ContainsBundleCache(bundleName);

    public bool Handle(ZipFile zip, string bundleName)
    {
        try
        {
            var encodeBundleName = ProjectManagerUtility.stringParse.Encode(bundleName);
            if (!zip.ContainsEntry(encodeBundleName))
            {
                zip.AddEntry(encodeBundleName, VisionApp.RequestBundleCache(bundleName));
                return true;
            }
            return true;
        }
        catch
        {
            return false;
        }
    }
}
