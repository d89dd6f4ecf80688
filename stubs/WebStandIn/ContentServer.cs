// Stand-in for the vendor's content server: the skybox catalogue (categories, and rows by category
// and page) and the files it names, built from the files in data/. Rows are lines of
// "id<TAB>title<TAB>thumbnail file"; categories are lines of "id<TAB>name" in skybox-taxonomy.txt.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

class ContentServer
{
    readonly string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

    /// <summary>
    /// The reply to a catalogue or file request; null for a path, category or file it does not have.
    /// </summary>
    public byte[] Answer(Uri url)
    {
        string path = url.AbsolutePath;
        if (path.EndsWith("-skybox/taxonomy"))
        {
            var rows = File.ReadAllLines(Path.Combine(folder, "skybox-taxonomy.txt")).Select(line => line.Split('\t'))
                .Select(f => "{\"id\":" + f[0] + ",\"name\":" + Quote(f[1]) + ",\"count\":" + Rows(f[0]).Length + "}");
            return Json(rows);
        }
        if (path.EndsWith("-skybox"))
        {
            var query = url.Query.TrimStart('?').Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            string[] all = Rows(query["catid"]);
            int page = int.Parse(query["page"]), size = int.Parse(query["pagesize"]);
            string files = "http://" + url.Host + "/files/";
            return all == null ? null : Json(all.Skip((page - 1) * size).Take(size).Select(line => line.Split('\t'))
                .Select(f => "{\"id\":" + f[0] + ",\"title\":" + Quote(f[1]) + ",\"thumbnail\":" + Quote(files + f[2]) + "}"));
        }
        if (path.StartsWith("/files/"))
        {
            string file = Path.Combine(folder, "files", Path.GetFileName(path));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
        return null;
    }

    string[] Rows(string category)
    {
        string file = Path.Combine(folder, "skybox-" + int.Parse(category) + ".txt");
        return File.Exists(file) ? File.ReadAllLines(file) : null;
    }

    static byte[] Json(System.Collections.Generic.IEnumerable<string> rows)
    {
        return Encoding.UTF8.GetBytes("{\"data\":[" + string.Join(",", rows) + "]}");
    }

    static string Quote(string text)
    {
        return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }
}
