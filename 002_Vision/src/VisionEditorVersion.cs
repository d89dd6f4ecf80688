/// <summary>
/// A version of the editor, major.minor.build, with its kind; a record of the local database.
/// </summary>
public class VisionEditorVersion
{
    public int Major { get; set; }
    public int Minor { get; set; }
    public int Build { get; set; }
    public VersionMark Mark { get; set; }

    public VisionEditorVersion()
    {
    }

    public VisionEditorVersion(int major, int minor, int build, VersionMark mark)
    {
        Major = major;
        Minor = minor;
        Build = build;
        Mark = mark;
    }

    /// <summary>
    /// One number that orders versions: major, minor and build, three digits each.
    /// </summary>
    public int toInt()
    {
        return Major * 1000000 + Minor * 1000 + Build;
    }

    public static bool operator >(VisionEditorVersion a, VisionEditorVersion b) => a.toInt() > b.toInt();

    public static bool operator <(VisionEditorVersion a, VisionEditorVersion b) => a.toInt() < b.toInt();

    public override string ToString()
    {
        return string.Format("{0}.{1}.{2}", Major, Minor, Build);
    }
}
