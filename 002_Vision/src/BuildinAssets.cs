using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The fonts that ship inside the program, registered with the font system at startup.
/// </summary>
public class BuildinAssets : MonoBehaviour
{
    [SerializeField] internal BuildInFonts[] Fonts = new BuildInFonts[0];
    [SerializeField] internal UnityBuildInFonts[] UnityFonts = new UnityBuildInFonts[0];

    /// <summary>
    /// Registers one font a frame, then calls onFinished.
    /// </summary>
    public IEnumerator RegisterFontToSystem(Action onFinished)
    {
        foreach (BuildInFonts font in Fonts)
        {
            FontManager.RegisterFont(font);
            yield return null;
        }
        foreach (UnityBuildInFonts font in UnityFonts)
        {
            FontManager.RegisterFont(font);
            yield return null;
        }
        onFinished();
    }
}
