using TMPro;
using UnityEngine;

namespace Vision.Manager.TempFileSys
{
    /// <summary>
    /// A font entry is a bundle of font assets; each one it holds is registered as a font of the
    /// editor under the asset's name.
    /// </summary>
    public class ExtractFontAssetHandler : ITempFileHandler
    {
        public string Handler => "font";

        public bool Handle(string name, TempItem tmp)
        {
            AssetBundle bundle = AssetBundle.LoadFromFile(tmp.ReferenceFileName);
            if (bundle == null)
            {
                return false;
            }
            foreach (TMP_FontAsset font in bundle.LoadAllAssets<TMP_FontAsset>())
            {
                FontManager.RegisterFont(new VisionFont(font.name, false, font.sourceFontFile, font));
            }
            return true;
        }
    }
}
