using UnityEngine;

/// <summary>
/// The progress window shown while a project is restored into the scene.
/// </summary>
public static class ProcessDebuger
{
    public static bool IsOn { get; private set; }

    public static float Progress { get; private set; }

    public static string Message { get; private set; }

    public static void Open()
    {
        IsOn = true;
        Progress = 0;
        Message = string.Empty;
    }

    public static void Log(float progress, string message)
    {
        Progress = progress;
        Message = message;
        Debug.Log(string.Format("{0:P0} {1}", progress, message));
    }

    public static void Close()
    {
        IsOn = false;
    }
}
