/*
 * Adds a locally found resource file to a zip archive under an encoded entry name. An entry that
 * already exists counts as success.
 */
using Ionic.Zip;
using Vision.Manager;

public class ifbh_LocalResourceFileHandler : IFsvBundleHandler
{
    private string requestName;

    /// <summary>
    /// Stores the found path in requestName for Handle, so CouldHandle must run first with the same
    /// name.
    /// </summary>
    public bool CouldHandle(string bundleName) => LocalResourceManager.TryRequestFile(bundleName, out requestName);

    public bool Handle(ZipFile zip, string bundleName)
    {
        try
        {
            var encodeBundleName = ProjectManagerUtility.stringParse.Encode(bundleName);
            if (!zip.ContainsEntry(encodeBundleName))
            {
                var entry = zip.AddFile(requestName);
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
