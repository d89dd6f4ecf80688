using System;
using UnityEngine;
using Vision.Module;

/// <summary>
/// A skybox the editor can show around the scene: the first material of its bundle.
/// </summary>
public class SkyboxData
{
    public string FileName { get; private set; }
    public SkyboxInfo Info { get; private set; }
    public Material Material { get; private set; }

    /// <summary>
    /// The skybox whose bundle the info holds as Base64; the bundle is let go once its material
    /// is taken.
    /// </summary>
    public static SkyboxData CreateFromMemory(string fileName, SkyboxInfo info)
    {
        var skybox = new SkyboxData { FileName = fileName, Info = info };
        AssetBundle bundle = AssetBundle.LoadFromMemory(Convert.FromBase64String(info.AssetsBundleData));
        if (bundle != null)
        {
            Material[] materials = bundle.LoadAllAssets<Material>();
            skybox.Material = materials.Length > 0 ? materials[0] : null;
            bundle.Unload(false);
        }
        return skybox;
    }
}
