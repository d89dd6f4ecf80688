using System;
using TMPro;

/// <summary>
/// A font shipped with the program as a ready TMP font asset; fallback fonts only back up other
/// fonts and are never offered for selection.
/// </summary>
[Serializable]
public class BuildInFonts
{
    public string FontName;
    public bool CNSupport;
    public bool IsFallBackFonts;
    public TMP_FontAsset fontFile;
}
