using System.IO;
using Vision.Manager;
using Vision.Manager.TempFileSys;

/// <summary>
/// The application hub: the editor, its data and services, reached from every part of the program.
/// </summary>
public static class VisionApp
{
    private static Vision.Editor.VisionEditor editor;

    /// <summary>
    /// The editor, made on first use; the scene must hold the "2d" and "3d" roots by then.
    /// </summary>
    public static Vision.Editor.VisionEditor Editor => editor ?? (editor = new Vision.Editor.VisionEditor());

    /// <summary>
    /// The undo history of the editor.
    /// </summary>
    public static Vision.Editor.VisionHistory History { get; } = new Vision.Editor.VisionHistory();

    /// <summary>
    /// The assets of the open project.
    /// </summary>
    public static VisionAssetsManager assets { get; } = new VisionAssetsManager();

    /// <summary>
    /// The folder of the bundles fetched in this session, each in a file named by
    /// ProjectManagerUtility.stringParse.Encode of its bundle name.
    /// </summary>
    public const string BundleCacheFolder = ".bundles~";

    public static bool ContaintsBundleCache(string bundleName) => File.Exists(BundleFile(BundleCacheFolder, bundleName));

    public static byte[] RequestBundleCache(string bundleName) => File.ReadAllBytes(BundleFile(BundleCacheFolder, bundleName));

    /// <summary>
    /// Whether the unpacked file of the open project holds the bundle.
    /// </summary>
    public static bool ContainsBundleTemp(string bundleName) => File.Exists(BundleFile(VisionProjectTemp.Folder, bundleName));

    public static TempItem RequestBundleTmps(string bundleName) => new TempItem(BundleFile(VisionProjectTemp.Folder, bundleName));

    public static void ClearBundleCache() => ClearFolder(BundleCacheFolder);

    public static void ClearTmpFolder() => ClearFolder(VisionProjectTemp.Folder);

    private static string BundleFile(string folder, string bundleName) => Path.Combine(folder, ProjectManagerUtility.stringParse.Encode(bundleName));

    private static void ClearFolder(string folder)
    {
        if (Directory.Exists(folder))
        {
            Directory.Delete(folder, true);
        }
        Directory.CreateDirectory(folder);
    }

    /// <summary>
    /// The client's account: its e-mail, password and login state.
    /// </summary>
    public static EvravelAccount Account { get; } = new EvravelAccount();
}
