/*
 * Adds a temporary bundle's backing file to a zip under the encoded bundle name. An entry already
 * present counts as success.
 */
using Ionic.Zip;
using Vision.Manager;

public class ifbh_VisionAppBundleTmpHandler : IFsvBundleHandler
{
    public bool CouldHandle(string bundleName)=>VisionApp.ContainsBundleTemp(bundleName);

    public bool Handle(ZipFile zip, string bundleName)
    {
        try
        {
            var encodeBundleName = ProjectManagerUtility.stringParse.Encode(bundleName);
            if (!zip.ContainsEntry(encodeBundleName))
            {
                // The entry is added from the file path, then renamed to the encoded name.
                var entry = zip.AddFile(VisionApp.RequestBundleTmps(bundleName).ReferenceFileName);
                entry.FileName = encodeBundleName;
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
