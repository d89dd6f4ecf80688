using HinxCor.Win32;
using UnityEngine;

/// <summary>
/// The window that offers a newer release; a release offered once is recorded in the local
/// database and not offered again. It asks whether to go to the upgrade page, and closes once
/// answered.
/// </summary>
public static class VisionUpgradeWindow
{
    public static VersionInfo.VersionDetail Shown { get; private set; }

    public static void SetOn(VersionInfo.VersionDetail detail)
    {
        Shown = detail;
        EwbManager.UpgradeWindowIsOn = true;
        objectDao.Save(detail.version);
        Debug.Log("Upgrade window: " + detail.version + (detail.forceUpdate ? " (forced)" : ""));
        if (MessageBox.ShowTopMost("发现新版本 " + detail.version + ", 是否前往更新?", "更新", DefaultButtons.YesNo, DefaultICON.Information) == DialogResult.Yes)
            HinxCor.Windows.OpenInBrowser(Global.UpgradeUrl);
        EwbManager.UpgradeWindowIsOn = false;
    }
}
