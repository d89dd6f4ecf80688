/// <summary>
/// The kind of a release of the editor.
/// </summary>
public enum VersionMark
{
    Alpha,
    Beta,
    Release,
}
