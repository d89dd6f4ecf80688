/// <summary>
/// Whether the cursor shows that the program is busy.
/// </summary>
public enum CursorState
{
    Normal,
    Busy,
}
