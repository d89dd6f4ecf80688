using System;
using UnityEngine;

/// <summary>
/// A font shipped with the program as a plain font file; its TMP font asset is created when it
/// is registered.
/// </summary>
[Serializable]
public class UnityBuildInFonts
{
    public string FontName;
    public bool CNSupport;
    public bool IsFallBackFonts;
    public Font fontFile;
}
