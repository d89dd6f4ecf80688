using System;
using UnityEngine;

/// <summary>
/// The program's borderless window. There is no native window here: it keeps the window's state
/// (minimised, full size, normal size) that the code reads, and sizes the screen to match.
/// </summary>
public static class FlexibleUnityWindowHelper
{
    public static IntPtr UnityWindow { get; set; }

    public static bool FullScreen { get; private set; }

    public static bool Minimized { get; private set; }

    /// <summary>
    /// The window starts at normal size.
    /// </summary>
    public static void INIT()
    {
        Minimized = false;
    }

    public static void Minimize()
    {
        Minimized = true;
    }

    public static void FullSizeWithoutFrame()
    {
        Resolution[] all = Screen.resolutions;
        Screen.SetResolution(all[all.Length - 1].width, all[all.Length - 1].height, false);
        FullScreen = true;
        Minimized = false;
    }

    public static void NormalSizeWithoutFrame()
    {
        Screen.SetResolution(Screen.resolutions[0].width, Screen.resolutions[0].height, false);
        FullScreen = false;
        Minimized = false;
    }

    /// <summary>
    /// The window's place on the desktop.
    /// </summary>
    public static Vector2 Position { get; private set; }

    /// <summary>
    /// Moves the window with the mouse's movement this frame.
    /// </summary>
    public static void DragWindow()
    {
        Position += new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
    }
}
