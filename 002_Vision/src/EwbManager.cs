/// <summary>
/// The pages of the embedded browser: the upgrade window and the promotion page.
/// </summary>
public static class EwbManager
{
    public static bool UpgradeWindowIsOn { get; internal set; }

    /// <summary>
    /// The promotion page; the stand-in opens nothing and says which page it would open.
    /// </summary>
    public static void OpenAdsPage()
    {
        HinxCor.Windows.OpenInBrowser(Global.WelcomeUrl);
    }
}
