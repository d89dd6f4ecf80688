// Stand-in for the vendor's content server: the latest-version record of the upgrade check and the
// remote resource list, built from data/versions.txt (lines "version<TAB>mark<TAB>forceUpdate") and
// data/resources.txt (lines "name<TAB>file", the file served under /files/).
using System;
using System.IO;
using System.Linq;
using System.Text;

class ReleaseServer
{
    readonly string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

    /// <summary>
    /// The reply to a version or resource-list request; null for any other path.
    /// </summary>
    public byte[] Answer(Uri url)
    {
        string path = url.AbsolutePath.TrimEnd('/');
        if (path.EndsWith("/fsvs-version/latest"))
        {
            // The record of the highest version number.
            string[] latest = Lines("versions.txt").OrderBy(f => new Version(f[0])).Last();
            return Json("{\"version\":\"" + latest[0] + "\",\"mark\":\"" + latest[1] + "\",\"forceUpdate\":" + latest[2] + "}");
        }
        if (path.EndsWith("/fsvs-resource/list"))
        {
            string files = "http://" + url.Host + "/files/";
            return Json("[" + string.Join(",", Lines("resources.txt").Select(f => "{\"name\":\"" + f[0] + "\",\"url\":\"" + files + f[1] + "\"}")) + "]");
        }
        return null;
    }

    string[][] Lines(string file)
    {
        return File.ReadAllLines(Path.Combine(folder, file)).Where(line => line.Length > 0).Select(line => line.Split('\t')).ToArray();
    }

    static byte[] Json(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }
}
