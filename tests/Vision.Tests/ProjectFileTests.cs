/*
 * Opens and saves project files through ZipCompressedFSVReader for zip archives, StringFSVReader
 * for JSON text, and VisionApp.Editor.QuitSaveProject. The constructor gives each test a fresh
 * temp working folder and resets engine state, registered assets, the save location and the
 * message box answer. Dispose restores the folder and deletes it. Readers answer through
 * callbacks, so the helpers pump engine frames with FrameRunner.Until until the callback has
 * fired. Project and ProjectZip build a one-canvas project and its archive, which several tests
 * read or save.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using HinxCor.Unity;
using HinxCor.Win32;
using Ionic.Zip;
using UnityEngine;
using Vision.Manager;
using Vision.Module;
using VisionManager.Assets.Image;
using Xunit;

/// <summary>
/// Opening and saving project files. The working folder is a new temp folder,
/// so the project temp, bundle cache and local resource folders lie in it.
/// </summary>
public class ProjectFileTests : IDisposable
{
    /// <summary>
    /// Base64 image data; Crc turns each one into the CRC key under which zip entries and the asset
    /// table name the image.
    /// </summary>
    const string Red = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC";
    const string Blue = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGNgYPgPAAEDAQAIicLsAAAAAElFTkSuQmCC";
    /// <summary>
    /// Captured before the constructor switches folders, so Dispose can move back before deleting
    /// the temp folder.
    /// </summary>
    readonly string cwd = Environment.CurrentDirectory;
    /// <summary>
    /// Text of the last message box, set by the TestAnswer stub; it stays null until a box is
    /// shown.
    /// </summary>
    string message;

    public ProjectFileTests()
    {
        EngineLoop.Reset();
        Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
        new GameObject("2d root") { tag = "2d" };
        new GameObject("3d root") { tag = "3d" };
        VisionApp.assets.Clear();
        ProjectSaver.SetSaveLocation(null);
        // Every message box is answered OK without being shown, and its text is kept for the
        // asserts.
        MessageBox.TestAnswer = (text, caption, buttons) => { message = text; return DialogResult.OK; };
    }

    public void Dispose()
    {
        MessageBox.TestAnswer = null;
        FileDialog.TestAnswer = null;
        // The temp folder is left first, since it is the folder being deleted.
        string dir = Environment.CurrentDirectory;
        Environment.CurrentDirectory = cwd;
        Directory.Delete(dir, true);
    }


    static string Crc(string png)
    {
        // The success flag is ignored; the CRC is the key the asset table, the zip entries and
        // VisionImage.ImageCRC share.
        ImageAsset.TryFromData(Convert.FromBase64String(png), out ImageAsset asset);
        return asset.CRC;
    }

    /// <summary>
    /// Going by the asserts below, the name in the header becomes the loaded bundle's name, and a
    /// line such as "Material DuskSky" yields an asset of that name.
    /// </summary>
    static byte[] Bundle(string name, string asset) => Encoding.UTF8.GetBytes("AssetBundle " + name + "\n" + asset);

    /// <summary>
    /// Bundle entries and cache files are named with the same encoding the project code uses, so
    /// the files written here are found.
    /// </summary>
    static string Encode(string name) => ProjectManagerUtility.stringParse.Encode(name);

    /// <summary>
    /// Names are sorted and comma-joined, so the result does not depend on load order, and a bundle
    /// loaded twice would show twice.
    /// </summary>
    static string Loaded() => string.Join(",", AssetBundle.GetAllLoadedAssetBundles().Select(b => b.name).OrderBy(n => n));

    /// <summary>
    /// One canvas with a red image and a star; its 3-D object comes from the bundle "models".
    /// </summary>
    static VisionProject Project()
    {
        var group = new VisionGroup { Canvas = new VisionCanvas(), ObservationPoint = new VirtualTransform() };
        group.Images.Add(new VisionImage { ImageCRC = Crc(Red) });
        group.Shapes.Add(new VisionShape(new SVGModule { Type = "SvgShape_Star", Width = 100, Height = 100, Style = new StrokeStyle() }));
        var project = new VisionProject { Data = new[] { group } };
        project.Playbles.Add(new VisionPlayable { ObjectInfo = new VisionObjectInfo { BundleName = "models", AssetName = "Chair" } });
        return project;
    }

    /// <summary>
    /// A zip project file: the config (when there is a project), a red image and the bundle.
    /// </summary>
    static string ProjectZip(VisionProject project)
    {
        string file = Path.GetFullPath(Guid.NewGuid().ToString("N") + ".fsv");
        using (var zip = new ZipFile())
        {
            // Leaving out "____config" gives the damaged archive that the first test expects to be
            // refused.
            if (project != null)
                zip.AddEntry("____config", VisionHelper.ToJson(project), Encoding.UTF8);
            zip.AddEntry(Crc(Red) + ".png", Convert.FromBase64String(Red));
            zip.AddEntry(Encode("models"), Bundle("models", "GameObject Chair"));
            zip.Save(file);
        }
        return file;
    }

    static bool Match(IFsvReader reader, string file)
    {
        // Null until the reader answers; the answer may come on a later frame, so frames are
        // pumped until it has a value.
        bool? match = null;
        reader.Match(file, b => match = b);
        FrameRunner.Until(() => match.HasValue);
        return match.Value;
    }

    static void Read(IFsvReader reader, string file)
    {
        bool finished = false;
        // OnFinished is set before ReadFsvFile so that a completion raised during the call is not
        // missed.
        reader.OnFinished = () => finished = true;
        reader.ReadFsvFile(file);
        FrameRunner.Until(() => finished);
    }

    [Fact]
    public void ZipProjectIsReadAndOneWithoutConfigIsRefused()
    {
        var reader = new ZipCompressedFSVReader();
        bool finished = false;
        reader.OnFinished = () => finished = true;
        reader.ReadFsvFile(ProjectZip(null));
        // The refusal arrives as a message box, which the constructor's stub records.
        FrameRunner.Until(() => message != null);
        Assert.Equal("无法加载到项目配置文件，请检查项目是否已经损坏", message);
        // Extra frames show that OnFinished is still not raised after the refusal.
        EngineLoop.RunFrames(3);
        Assert.False(finished);

        VisionProject project = Project();
        string file = ProjectZip(project);
        Assert.True(Match(reader, file));
        Read(reader, file);
        // The canvas uid stored in the config shows that Current was read from the archive.
        Assert.Equal(project.Data[0].Canvas.uid, ProjectManagerUtility.Current.Data[0].Canvas.uid);
        Assert.NotNull(VisionApp.assets.GetImage(Crc(Red)).Get());
        Assert.Equal("models", Loaded());
    }

    [Fact]
    public void StringProjectRegistersEachImageOnceItsModelsAndSkybox()
    {
        // Red is registered before reading so the reader meets an image it already knows.
        var known = ImageAsset.FromPattern(Crc(Red), Red, "项目");
        VisionApp.assets.AddImage(known);
        var images = new StringFile(null, false);
        images.AddPlain(Crc(Red), Red);
        images.AddPlain(Crc(Blue), Blue);
        var models = new StringFile(null, false);
        models.AddPlain("models", Convert.ToBase64String(Bundle("models", "GameObject Chair")));
        // Dependence and Models hold StringFile text: named entries whose content is base64.
        var project = new VisionProject { Dependence = images.ToString(), Models = models.ToString() };
        project.SkyBox = new SkyboxInfo { Name = "dusk", fileName = "dusk.sky", AssetsBundleData = Convert.ToBase64String(Bundle("sky", "Material DuskSky")) };
        string file = Path.GetFullPath("string.fsv");
        File.WriteAllText(file, VisionHelper.ToJson(project));

        var reader = new StringFSVReader();
        Assert.False(Match(new ZipCompressedFSVReader(), file));
        Assert.True(Match(reader, file));
        Read(reader, file);
        // Same instance: the image already known is kept and not replaced by the copy in
        // Dependence. Blue was not known, so it is added.
        Assert.Same(known, VisionApp.assets.GetImage(Crc(Red)));
        Assert.NotNull(VisionApp.assets.GetImage(Crc(Blue)).Get());
        Assert.Equal("models", Loaded());
        // The skybox table is keyed by SkyboxInfo.Name, and the material comes from the bundle in
        // AssetsBundleData.
        Assert.Equal("DuskSky", VisionApp.assets.SkyboxTable["dusk"].Material.name);
    }

    [Fact]
    public void FileNeitherReaderAcceptsIsReported()
    {
        string file = Path.GetFullPath("notes.fsv");
        File.WriteAllText(file, "not a project");
        string error = null;
        // Keeps the text of the last error logged; other log types leave it unchanged.
        Application.logMessageReceived += (text, stack, type) => error = type == LogType.Error ? text : error;
        Assert.False(Match(new ZipCompressedFSVReader(), file));
        Assert.False(Match(new StringFSVReader(), file));
        // One frame lets the logged error arrive before it is checked.
        EngineLoop.RunFrame();
        Assert.NotNull(error);

        // A project file that cannot be read is reported, and the read does not finish.
        bool failed = false, finished = false;
        var reader = new StringFSVReader { OnError = () => failed = true, OnFinished = () => finished = true };
        // The file does not exist, so OnError is expected instead of OnFinished.
        reader.ReadFsvFile(Path.GetFullPath("missing.fsv"));
        FrameRunner.Until(() => failed);
        EngineLoop.RunFrames(3);
        Assert.False(finished);
    }

    [Fact]
    public void EditedProjectSavedOnQuitOpensAgainWithItsItemsAndBundles()
    {
        VisionProject project = Project();
        Read(new ZipCompressedFSVReader(), ProjectZip(project));
        // The editor scene as the builder restores it, then a moved image and a new one.
        VisionGroup group = ProjectManagerUtility.Current.Data[0];
        // The Mono objects are linked to the models that were read, so moving the image object
        // changes the position that is saved.
        var canvas = new GameObject().AddComponent<MonoVisionCanvas>();
        canvas.SetVisionCanvas(group.Canvas);
        var image = UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Image, canvas.transform);
        image.SetVisionImage(group.Images[0], true);
        UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Shape, canvas.transform).SetShape(group.Shapes[0]);
        image.transform.localPosition = new Vector3(3, 2, 0);
        VisionApp.assets.AddImage(ImageAsset.FromPattern(Crc(Blue), Blue, "项目"));
        // A second image at its default position, whose asset was only registered and is not in
        // the opened archive.
        UnityEngine.Object.Instantiate(VisionResourceUtility.Prefab_Image, canvas.transform).SetVisionImage(new VisionImage { ImageCRC = Crc(Blue) }, false);

        ProjectSaver.SetSaveLocation(Path.GetFullPath("saved.fsv"));
        Assert.True(VisionApp.Editor.QuitSaveProject());
        // Engine state and assets are dropped, so everything checked below comes from the saved
        // file.
        EngineLoop.Reset();
        VisionApp.assets.Clear();
        Read(new ZipCompressedFSVReader(), ProjectSaver.SaveLocation);
        group = ProjectManagerUtility.Current.Data.Single();
        Assert.Equal(project.Data[0].Canvas.uid, group.Canvas.uid);
        // Images keep their order: the moved one first at (3, 2, 0), then the added one at zero.
        Assert.Equal(new[] { new Vector3(3, 2, 0), Vector3.zero }, group.Images.Select(i => i.location.Position));
        Assert.Equal(project.Data[0].Shapes[0].uid, group.Shapes.Single().uid);
        // The Blue image added after opening was written into the saved archive.
        Assert.NotNull(VisionApp.assets.GetImage(Crc(Blue)));
        Assert.Equal("models", Loaded());
    }

    [Fact]
    public void EachBundleHandlerKindPutsItsBundleInOnce()
    {
        // Bundles come from three places: the local resource folder, found once the database
        // update has indexed it; the bundle cache folder; and the ".fsv~" temp folder.
        Directory.CreateDirectory(LocalResourceManager.Folder);
        File.WriteAllBytes(Path.Combine(LocalResourceManager.Folder, "local.bundle"), Bundle("local", ""));
        CoroutineHelper.PushCoroutine(LocalResourceManager.UpdateResourceInfoDatabaseAsync());
        FrameRunner.Until(() => LocalResourceManager.TryRequestFile("local", out _));
        VisionApp.ClearBundleCache();
        File.WriteAllBytes(Path.Combine(VisionApp.BundleCacheFolder, Encode("cached")), Bundle("cached", ""));
        VisionApp.ClearTmpFolder();
        File.WriteAllBytes(Path.Combine(".fsv~", Encode("temp")), Bundle("temp", ""));
        var project = new VisionProject();
        // "local" is listed twice, yet each saved form holds it once.
        foreach (string name in new[] { "local", "cached", "temp", "local" })
            project.Playbles.Add(new VisionPlayable { ObjectInfo = new VisionObjectInfo { BundleName = name } });
        ProjectManagerUtility.SetProject(project, Path.GetFullPath("saved.fsv"));

        Assert.True(VisionApp.Editor.QuitSaveProject());
        using (var zip = ZipFile.Read(ProjectSaver.SaveLocation))
        {
            // Compared in sorted order: the config plus one encoded entry for each distinct
            // bundle.
            Assert.Equal(new[] { "____config", Encode("local"), Encode("cached"), Encode("temp") }.OrderBy(n => n), zip.EntryFileNames.OrderBy(n => n));
            var bytes = new MemoryStream();
            zip[Encode("cached")].Extract(bytes);
            // The cached bundle's bytes are copied into the archive unchanged.
            Assert.Equal(Bundle("cached", ""), bytes.ToArray());
        }

        // The save location now points at an existing file that holds JSON text rather than a zip,
        // and the save fills Current.Models instead of zip entries.
        File.WriteAllText("string.fsv", "{}");
        ProjectSaver.SetSaveLocation(Path.GetFullPath("string.fsv"));
        Assert.True(VisionApp.Editor.QuitSaveProject());
        var models = new StringFile(ProjectManagerUtility.Current.Models, true);
        // Names keep the order in which they were first met, with the duplicate dropped.
        Assert.Equal(new[] { "local", "cached", "temp" }, models.FileNames);
        Assert.Equal(Bundle("temp", ""), Convert.FromBase64String(models["temp"]));
    }

    [Fact]
    public void WithoutSaveLocationTheDialogChoosesAndACancelMeansNoQuit()
    {
        ProjectManagerUtility.Master.CreateNewEmptyProject();
        string asked = null;
        // The dialog answers only save requests, with whatever asked holds; a null answer acts as
        // a cancel.
        FileDialog.TestAnswer = (filter, isSave) => isSave ? asked : null;
        // With no save location and a cancelled dialog, QuitSaveProject returns false and
        // SaveLocation stays empty.
        Assert.False(VisionApp.Editor.QuitSaveProject());
        Assert.Equal(string.Empty, ProjectSaver.SaveLocation);

        asked = Path.GetFullPath("chosen.fsv");
        Assert.True(VisionApp.Editor.QuitSaveProject());
        Assert.Equal(asked, ProjectSaver.SaveLocation);
        // The location chosen in the dialog is written as a zip archive.
        Assert.True(ZipFile.IsZipFile(asked));
    }
}
