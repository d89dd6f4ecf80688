/// <summary>
/// The part of the program the user is in: none yet, the home page with its templates, the editor,
/// or the preview.
/// </summary>
public enum ApplicationState
{
    Nil,
    TmpManage,
    Edit,
    Play,
}
