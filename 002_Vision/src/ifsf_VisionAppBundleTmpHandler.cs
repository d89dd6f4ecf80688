/*
 * Stores a temporary bundle's bytes as Base64 in a StringFile under the plain bundle name, once
 * per name. Existing keys count as success, and exceptions return false.
 */
using Ionic.Zip;
using System;
using Vision.Manager;

public class ifsf_VisionAppBundleTmpHandler : IFsvStringFileHandler
{
    public bool CouldHandle(string bundleName) => VisionApp.ContainsBundleTemp(bundleName);

    public bool Handle(StringFile sf, string bundleName)
    {
        try
        {
            if (!sf.Contains(bundleName))
            {
                var s64 = Convert.ToBase64String(VisionApp.RequestBundleTmps(bundleName).GetBytes());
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
