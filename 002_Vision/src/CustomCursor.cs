using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The editor's cursor. After each frame's scripts it shows the shape given by the driver in
/// control that registered last, or the wait cursor while the state driver in control that
/// registered last is busy. Drivers whose objects were destroyed drop out.
/// </summary>
public static class CustomCursor
{
    private static readonly List<ICursorDriver> drivers = new List<ICursorDriver>();
    private static readonly List<ICursorStateDriver> stateDrivers = new List<ICursorStateDriver>();
    private static Painter painter;

    public static void Show()
    {
        Cursor.visible = true;
        Paint();
    }

    public static void Hide()
    {
        Cursor.visible = false;
    }

    public static void RegisterController(ICursorDriver driver)
    {
        drivers.Add(driver);
        Paint();
    }

    public static void RegisterController(ICursorStateDriver driver)
    {
        stateDrivers.Add(driver);
        Paint();
    }

    /// <summary>
    /// Makes the painter on first use, and again if it was destroyed.
    /// </summary>
    private static void Paint()
    {
        if (!painter)
        {
            var host = new GameObject("CustomCursor");
            Object.DontDestroyOnLoad(host);
            painter = host.AddComponent<Painter>();
        }
    }

    private static bool Gone(object driver)
    {
        return driver is Object && !(Object)driver;
    }

    /// <summary>
    /// Sets the cursor's picture, Resources/Cursors/ and the shape's name, with its hot spot at
    /// the centre but for the normal arrow's tip.
    /// </summary>
    private sealed class Painter : MonoBehaviour
    {
        private void LateUpdate()
        {
            drivers.RemoveAll(Gone);
            stateDrivers.RemoveAll(Gone);
            ICursorDriver driver = drivers.FindLast(d => d.InControl);
            ICursorStateDriver state = stateDrivers.FindLast(d => d.StateInControl);
            CustomCursorHelper.CursorType type = driver != null ? driver.GetCursor() : CustomCursorHelper.CursorType.Normal;
            if (state != null && state.GetState() == CursorState.Busy)
            {
                type = CustomCursorHelper.CursorType.Wait;
            }
            Texture2D picture = Resources.Load<Texture2D>("Cursors/" + type);
            Vector2 hotspot = type == CustomCursorHelper.CursorType.Normal ? Vector2.zero : new Vector2(picture.width, picture.height) * 0.5f;
            Cursor.SetCursor(picture, hotspot, CursorMode.ForceSoftware);
        }
    }
}
