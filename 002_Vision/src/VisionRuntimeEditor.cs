/// <summary>
/// The panel of the 3-D runtime editor; while it is open, the 2-D editor keeps no selection.
/// </summary>
public class VisionRuntimeEditor : EditorPanel<VisionRuntimeEditor>
{
}
