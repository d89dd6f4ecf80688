/// <summary>
/// A font file of the font folder, as the local database records it.
/// </summary>
public class FontFile
{
    /// <summary>
    /// The file's name without extension, the name the font is registered under.
    /// </summary>
    public string FontName { get; set; }

    /// <summary>
    /// The family name the file gives, shown to the user.
    /// </summary>
    public string TrueTypeName { get; set; }

    public string FilePath { get; set; }

    public bool CNSupport { get; set; }

    public override string ToString() => FontName;
}
