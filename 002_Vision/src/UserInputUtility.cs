using UnityEngine;

/// <summary>
/// The editor's reading of the mouse and the keyboard. Mouse buttons are 0 left, 1 right and 2
/// middle. A hidden tracker follows the pointer from frame to frame, so that a release can tell a
/// click from a drag.
/// </summary>
public static class UserInputUtility
{
    /// <summary>
    /// A release is a click while the pointer has moved at most this many pixels since the press.
    /// </summary>
    private const float ClickTravel = 4f;

    private static Tracker tracker;
    private static Vector3 lastFramePosition;
    private static float travel;

    public static bool Get(int button)
    {
        Track();
        return Input.GetMouseButton(button);
    }

    public static bool GetDown(int button)
    {
        Track();
        return Input.GetMouseButtonDown(button);
    }

    /// <summary>
    /// Any mouse button went down this frame.
    /// </summary>
    public static bool GetDown() => GetDown(0) || GetDown(1) || GetDown(2);

    public static bool GetDown(KeyCode key) => Input.GetKeyDown(key);

    public static bool GetUp(int button)
    {
        Track();
        return Input.GetMouseButtonUp(button);
    }

    /// <summary>
    /// Any mouse button was released this frame.
    /// </summary>
    public static bool GetUp() => GetUp(0) || GetUp(1) || GetUp(2);

    public static bool Alt => Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);

    public static bool Ctrl => Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);

    public static bool Shift => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

    /// <summary>
    /// A modifier key is held, so the mouse is taken for a command rather than for a tool.
    /// </summary>
    public static bool AnyCmd => Alt || Ctrl || Shift;

    /// <summary>
    /// A button was released this frame without the pointer having moved since its press.
    /// </summary>
    public static bool Click => GetUp() && travel + (Input.mousePosition - lastFramePosition).magnitude <= ClickTravel;

    /// <summary>
    /// The pointer in pixels from the bottom-left corner of the window.
    /// </summary>
    public static Vector2 MousePositionv2 => Input.mousePosition;

    public static Vector3 MousePosition => Input.mousePosition;

    /// <summary>
    /// Where the pointer was in the last frame. Set it when the window gets the focus back, so the
    /// jump from where the pointer left is not taken for a drag.
    /// </summary>
    public static Vector3 LastFramePosition
    {
        set
        {
            Track();
            lastFramePosition = value;
        }
    }

    /// <summary>
    /// The wheel's turn this frame, a tenth for each notch, up positive.
    /// </summary>
    public static float GetMouseWheel() => Input.GetAxis("Mouse ScrollWheel");

    public static float GetMouseX() => Input.GetAxis("Mouse X");

    public static float GetMouseY() => Input.GetAxis("Mouse Y");

    public static float GetHorizontal() => Input.GetAxis("Horizontal");

    public static float GetVertical() => Input.GetAxis("Vertical");

    /// <summary>
    /// Makes the tracker on first use, and again if it was destroyed.
    /// </summary>
    private static void Track()
    {
        if (!tracker)
        {
            var host = new GameObject("UserInputUtility");
            Object.DontDestroyOnLoad(host);
            tracker = host.AddComponent<Tracker>();
            lastFramePosition = Input.mousePosition;
        }
    }

    /// <summary>
    /// After each frame's scripts, adds up how far the pointer has moved since the last press.
    /// </summary>
    private sealed class Tracker : MonoBehaviour
    {
        private void LateUpdate()
        {
            Vector3 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
            {
                travel = 0;
            }
            else
            {
                travel += (position - lastFramePosition).magnitude;
            }
            lastFramePosition = position;
        }
    }
}
