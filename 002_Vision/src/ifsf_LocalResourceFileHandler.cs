/*
 * Stores a locally found resource file as Base64 text in a StringFile, keyed by the plain bundle
 * name.
 */
using Ionic.Zip;
using System;
using System.IO;
using Vision.Manager;

public class ifsf_LocalResourceFileHandler : IFsvStringFileHandler
{
    private string requestName;

    /// <summary>
    /// Handle reads the path that this call saves in requestName, so this must run first.
    /// </summary>
    public bool CouldHandle(string bundleName) => LocalResourceManager.TryRequestFile(bundleName, out requestName);

    public bool Handle(StringFile sf, string bundleName)
    {
        try
        {
            if (!sf.Contains(bundleName))
            {
                var s64 = Convert.ToBase64String(File.ReadAllBytes(requestName));
                sf.AddPlain(bundleName,s64);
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
