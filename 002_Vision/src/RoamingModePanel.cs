/// <summary>
/// The hint shown while the camera roams.
/// </summary>
public class RoamingModePanel : EditorPanel<RoamingModePanel>
{
}
