using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// The resource files (bundles and packs) of the local resource folder, found by name in a list
/// that UpdateResourceInfoDatabaseAsync reads from the folder.
/// </summary>
public static class LocalResourceManager
{
    public const string Folder = "LocalResources";

    private static readonly List<string> files = new List<string>();

    public static IReadOnlyList<string> Files => files;

    /// <summary>
    /// The file of a bundle: the one named after it, with any extension.
    /// </summary>
    public static bool TryRequestFile(string bundleName, out string path)
    {
        path = files.Find(f => Path.GetFileNameWithoutExtension(f) == bundleName);
        return path != null;
    }

    /// <summary>
    /// The file with this whole name, extension included.
    /// </summary>
    public static bool TryRequestFileByName(string packName, out string file)
    {
        file = files.Find(f => Path.GetFileName(f) == packName);
        return file != null;
    }

    /// <summary>
    /// Lists the folder's files, its subfolders too, on a worker thread.
    /// </summary>
    public static IEnumerator UpdateResourceInfoDatabaseAsync()
    {
        Task<string[]> scan = Task.Run(() => Directory.Exists(Folder) ? Directory.GetFiles(Path.GetFullPath(Folder), "*", SearchOption.AllDirectories) : new string[0]);
        while (!scan.IsCompleted)
        {
            yield return null;
        }
        files.Clear();
        files.AddRange(scan.Result);
    }
}
