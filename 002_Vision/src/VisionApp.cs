using System;
using System.Collections.Generic;
using System.IO;
using Vision.Manager;
using Vision.Manager.TempFileSys;

/// <summary>
/// The application hub: the editor, its data and services, reached from every part of the program.
/// </summary>
public static class VisionApp
{
    private static readonly List<Func<bool>> lockers = new List<Func<bool>>();

    /// <summary>
    /// The editor, the same object as VisionEditorUtility.Editor; the scene must hold the "2d"
    /// and "3d" roots when it is made.
    /// </summary>
    public static Vision.Editor.VisionEditor Editor => Vision.Editor.VisionEditorUtility.Editor;

    public static ApplicationState AppState { get; set; }

    /// <summary>
    /// Turns the mouse into the editor's selection.
    /// </summary>
    public static VisionEditor.VisionSelecter Selecter { get; } = new VisionEditor.VisionSelecter();

    /// <summary>
    /// The pointer is over the editing view: inside the window, left of the 260-pixel side area,
    /// between the 30-pixel bottom strip and the 130-pixel top bar.
    /// </summary>
    public static bool MouseInEditorArea
    {
        get
        {
            UnityEngine.Vector2 mouse = UserInputUtility.MousePositionv2;
            return mouse.x >= 0 && mouse.x < UnityEngine.Screen.width - 260 && mouse.y > 30 && mouse.y < UnityEngine.Screen.height - 130;
        }
    }

    /// <summary>
    /// A window over the editor, such as an open dialog, asks that the 2-D editor be left alone
    /// while its locker returns true.
    /// </summary>
    public static void Register2DLockers(Func<bool> locker)
    {
        lockers.Add(locker);
    }

    public static bool Block2DEditor => lockers.Exists(locker => locker());

    /// <summary>
    /// The 3-D runtime editor is open.
    /// </summary>
    public static bool isRuntimeEditor => EditorPanel<VisionRuntimeEditor>.instance && EditorPanel<VisionRuntimeEditor>.instance.isOn;

    /// <summary>
    /// The selection may change: no tool is in the middle of a drag.
    /// </summary>
    public static bool Cancelable => !Vision.Editor.VisionEditorUtility.Tools.Handling;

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

    public static bool ContainsBundleCache(string bundleName) => File.Exists(BundleFile(BundleCacheFolder, bundleName));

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
    /// Turns a project into scene objects.
    /// </summary>
    public static Vision.Module.IVisionBuilder Builder { get; } = new PlayerBuilder();

    public static VisionEditorVersion Version { get; } = new VisionEditorVersion(3, 0, 0, VersionMark.Release);

    public static VisionFontCollection FontCollection { get; } = new VisionFontCollection();

    public static VisionAnimationEditor AnimationEditor { get; } = new VisionAnimationEditor();

    /// <summary>
    /// At startup: no state yet, and the temp files and bundle cache of the last run are dropped.
    /// </summary>
    public static void INIT()
    {
        AppState = ApplicationState.Nil;
        ClearTmpFolder();
        ClearBundleCache();
    }

    /// <summary>
    /// The project has changes not saved: the editor recorded operations.
    /// </summary>
    public static bool GetIsProjectHasNew() => History.Records.Count > 0;

    public static void LoadEditor() => ApplicationLauncherV2.singleton.LoadEditor();

    /// <summary>
    /// Once the content server's list is in, downloads each resource of it that the local
    /// resource folder lacks, then reads the folder again.
    /// </summary>
    public static void HandleRemoteResource()
    {
        if (!RemoteResourceManager.Ready)
        {
            HinxCor.Unity.CoroutineHelper.DoInLater(HandleRemoteResource, 0.5f);
            return;
        }
        var missing = new Dictionary<string, string>();
        foreach (var item in RemoteResourceManager.Resources)
        {
            if (!LocalResourceManager.TryRequestFileByName(item.Key, out string file))
            {
                missing.Add(Path.Combine(LocalResourceManager.Folder, item.Key), item.Value);
            }
        }
        if (missing.Count == 0)
        {
            return;
        }
        System.Threading.Tasks.Task.Run(() =>
        {
            foreach (var item in missing)
            {
                try
                {
                    using (var client = new System.Net.WebClient())
                    {
                        client.DownloadFile(item.Value, item.Key);
                    }
                }
                catch (Exception e)
                {
                    HinxCor.Unity.CoroutineHelper.PushJob(() => UnityEngine.Debug.LogWarning(item.Value + ": " + e.Message));
                }
            }
            HinxCor.Unity.CoroutineHelper.PushJob(() => HinxCor.Unity.CoroutineHelper.Run(LocalResourceManager.UpdateResourceInfoDatabaseAsync()));
        });
    }

    /// <summary>
    /// The client's account: its e-mail, password and login state.
    /// </summary>
    public static EvravelAccount Account { get; } = new EvravelAccount();

    /// <summary>
    /// Prefabs and parameters by name, such as "_float_drawer", the number box of a float row of
    /// a property sheet.
    /// </summary>
    public static Dictionary<string, ParaValue> Para { get; } = new Dictionary<string, ParaValue>
    {
        { "_float_drawer", new ParaValue(() => new UnityEngine.GameObject("_float_drawer").AddComponent<NumberBox>()) },
    };
}
