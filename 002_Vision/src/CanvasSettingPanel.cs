/// <summary>
/// The canvas settings panel; while it is open the 2-D editor is left alone.
/// </summary>
public class CanvasSettingPanel : MonoUISingleton<CanvasSettingPanel>
{
    public static bool GetState() => IsOn;
}
