using UnityEngine;

/// <summary>
/// The short tip shown over the view; it fades after its time, or closes when a scene unloads.
/// </summary>
public static class VisionTipsText
{
    public static string Text { get; private set; }

    /// <summary>
    /// Time.time at which the tip is gone: its seconds shown and then its fade.
    /// </summary>
    public static float Until { get; private set; }

    public static Vector2 Offset { get; private set; }

    public static bool IsOn => Text != null && Time.time < Until;

    public static void ShowTip(string text, float seconds, float fade, Vector2 offset)
    {
        Text = text;
        Until = Time.time + seconds + fade;
        Offset = offset;
    }

    public static void Close()
    {
        Text = null;
    }
}
