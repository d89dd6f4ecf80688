using System.Collections.Generic;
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
