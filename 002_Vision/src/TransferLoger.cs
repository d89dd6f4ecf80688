using UnityEngine;

/// <summary>
/// The status line of the loading screen: what is being loaded now. It may be set from any thread.
/// </summary>
public static class TransferLoger
{
    public static void SetLog(string log)
    {
        Debug.Log(log);
    }
}
