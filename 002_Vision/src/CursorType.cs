namespace CustomCursorHelper
{
    /// <summary>
    /// The shapes of the editor's cursor.
    /// </summary>
    public enum CursorType
    {
        Normal,
        Move,
        Rotate,
        Zoom_Vertical,
        Zoom_Horizontal,
        Zoom_TopLeft,
        Zoom_TopRight,
        View_Eyes,
        Wait,
        TextInput,
        Hand_Point,
    }
}
