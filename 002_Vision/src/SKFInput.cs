/*
 * Declares the cursor and input-kind enums plus two serializable records for the Inspector:
 * CursorAnimation describes one cursor image, and InputEntry pairs an InputType with keys and a
 * UnityEvent, where CheckInput asks the Events class whether that kind of input happened.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public enum CursorType
{
    Arrow = 0,
    MoveTool = 1,
    Hand = 2,
    Pan = 3,
    Play = 4,
    FillBucket = 5,
    Loading = 6
}
public enum InputType
{
    AnyKeyDown,
    AnyKeyReleased,
    KeyDown,
    KeyPress,
    KeyMatch,
    KeyComboMatch,
    ButtonKeyMatch,
    SingleKeyDown,
    SingleKeyReleased,
    SingleKeyPress
}
[System.Serializable]
public class CursorAnimation
{
    public CursorType type;
    public string Name = string.Empty;
    public Texture2D cursor;
    public Vector2 hotspot = Vector2.zero;
    public CursorMode cursorMode = CursorMode.ForceSoftware;
}
[System.Serializable]
public class InputEntry
{
    public Events.EventState eventState = Events.EventState.Update;
    public InputType inputType = InputType.AnyKeyDown;
    public Events.SKFKeyCombo[] keyArray;
    public Events.SKFKey key;
    /// <summary>
    /// CheckInput never invokes response; it only reports a bool.
    /// </summary>
    public UnityEvent response;

    public bool CheckInput()
    {
        switch (inputType)
        {
            // Out-of-range enum values fall through to the AnyKeyDown check.
            default:
            case InputType.AnyKeyDown:
                return Events.AnyKeyOrMouseDown();
            case InputType.AnyKeyReleased:
                return Events.AnyKeyOrMouseUp();
            // keyArray is read only by the three match kinds, key only by the single-key kinds.
            case InputType.KeyMatch:
                return Events.matches(keyArray);
            case InputType.ButtonKeyMatch:
                return Events.matchesButton(keyArray);

            case InputType.KeyComboMatch:
                return Events.matchesCombo(keyArray);

            // Each Single variant shares the check of its plain counterpart here.
            case InputType.KeyDown:
            case InputType.SingleKeyDown:
                return Events.KeyDown(key);

            case InputType.SingleKeyPress:
            case InputType.KeyPress:

                return Events.Press(key);
            case InputType.SingleKeyReleased:
                return Events.KeyUp(key);
        }
    }
}
