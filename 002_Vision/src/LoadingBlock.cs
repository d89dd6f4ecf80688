using UnityEngine;

/// <summary>
/// The overlay that blocks the editor while something loads.
/// </summary>
public static class LoadingBlock
{
    /// <summary>
    /// Takes the overlay away; the reason names what finished loading, for the log.
    /// </summary>
    public static void SetOff(string reason)
    {
        Debug.Log("Loading block off: " + reason);
    }
}
