/// <summary>
/// A source of the cursor's state; CustomCursor asks the drivers in control.
/// </summary>
public interface ICursorStateDriver
{
    string StateDriverName { get; }

    bool StateInControl { get; }

    CursorState GetState();
}
