using UnityEngine;

/// <summary>
/// The window that offers a newer release; a release offered once is recorded in the local
/// database and not offered again.
/// </summary>
public static class VisionUpgradeWindow
{
    public static VersionInfo.VersionDetail Shown { get; private set; }

    public static void SetOn(VersionInfo.VersionDetail detail)
    {
        Shown = detail;
        EwbManager.UpgradeWindowInOn = true;
        objectDao.Save(detail.version);
        Debug.Log("Upgrade window: " + detail.version + (detail.forceUpdate ? " (forced)" : ""));
    }
}
