using System.Collections;
using System.Collections.Generic;
using System.IO;
using Vision.Manager;
using Vision.Module;
using VisionManager.Assets.Image;

/// <summary>
/// The assets the open project uses, such as its images by CRC and its skyboxes by name.
/// </summary>
public class VisionAssetsManager
{
    private readonly Dictionary<string, ImageAsset> images = new Dictionary<string, ImageAsset>();

    public IDictionary<string, SkyboxData> SkyboxTable { get; } = new Dictionary<string, SkyboxData>();

    /// <summary>
    /// The text presets of the TextPresets folder, one JSON file each.
    /// </summary>
    public List<VisionTextPreset> TextPresets { get; } = new List<VisionTextPreset>();

    public const string TextPresetFolder = "TextPresets";

    /// <summary>
    /// The bundles of the local resource folder that the database records, file by name.
    /// </summary>
    public Dictionary<string, string> ManagedBundles { get; } = new Dictionary<string, string>();

    public IEnumerator FetchDataBaseInfo()
    {
        ManagedBundles.Clear();
        lock (tDB.Connection)
        {
            using (var cmd = tDB.Command("SELECT Name, FilePath FROM ManagedBundle"))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    ManagedBundles[reader.GetString(0)] = reader.GetString(1);
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Records each file of the local resource folder that the database does not hold yet.
    /// </summary>
    public IEnumerator RecordManagedBundles()
    {
        foreach (string file in LocalResourceManager.Files)
        {
            string name = Path.GetFileName(file);
            if (!ManagedBundles.ContainsKey(name))
            {
                lock (tDB.Connection)
                {
                    using (var cmd = tDB.Command("INSERT OR REPLACE INTO ManagedBundle (Name, FilePath) VALUES (@p0, @p1)", name, file))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                ManagedBundles.Add(name, file);
            }
        }
        yield return null;
    }

    public void ReadLocalTextPresets()
    {
        TextPresets.Clear();
        if (Directory.Exists(TextPresetFolder))
        {
            foreach (string file in Directory.GetFiles(TextPresetFolder, "*.json"))
            {
                TextPresets.Add(VisionHelper.ToObject<VisionTextPreset>(File.ReadAllText(file)));
            }
        }
    }

    /// <summary>
    /// Adds the image; one with the same CRC takes the place of the earlier one.
    /// </summary>
    public void AddImage(ImageAsset image)
    {
        images[image.CRC] = image;
    }

    /// <summary>
    /// The image with the CRC, or null when the project has none.
    /// </summary>
    public ImageAsset GetImage(string crc)
    {
        images.TryGetValue(crc, out ImageAsset image);
        return image;
    }

    public bool HasImageCode(string crc) => images.ContainsKey(crc);

    public List<ImageAsset> GetImages() => new List<ImageAsset>(images.Values);

    /// <summary>
    /// Forgets the images and skyboxes of the project that was open.
    /// </summary>
    public void Clear()
    {
        images.Clear();
        SkyboxTable.Clear();
    }

    /// <summary>
    /// When the editor loads: the images of the current project's own list (Dependence) that no
    /// reader registered, as for a project made on the home page, are registered.
    /// </summary>
    public void Init()
    {
        VisionProject project = ProjectManagerUtility.Current;
        if (project == null || string.IsNullOrEmpty(project.Dependence))
        {
            return;
        }
        var sf = new StringFile(project.Dependence, true);
        foreach (string name in sf.FileNames)
        {
            if (!HasImageCode(name))
            {
                AddImage(ImageAsset.FromPattern(name, sf[name], "项目"));
            }
        }
    }
}
