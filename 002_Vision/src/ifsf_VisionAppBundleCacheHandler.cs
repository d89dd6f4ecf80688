/*
 * Stores cached bundle bytes as Base64 in a StringFile under the plain bundle name, once per name.
 * Existing keys count as success, and exceptions return false.
 */
using Ionic.Zip;
using System;
using Vision.Manager;

public class ifsf_VisionAppBundleCacheHandler : IFsvStringFileHandler
{
    public bool CouldHandle(string bundleName) => VisionApp.ContainsBundleCache(bundleName);

    public bool Handle(StringFile sf, string bundleName)
    {
        try
        {
            if (!sf.Contains(bundleName))
            {
                var s64 = Convert.ToBase64String(VisionApp.RequestBundleCache(bundleName));
                sf.AddPlain(bundleName, s64);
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
