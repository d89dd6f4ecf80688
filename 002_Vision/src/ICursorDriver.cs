/// <summary>
/// A source of the cursor's shape; CustomCursor asks the drivers in control.
/// </summary>
public interface ICursorDriver
{
    string DriverName { get; }

    bool InControl { get; }

    CustomCursorHelper.CursorType GetCursor();
}
