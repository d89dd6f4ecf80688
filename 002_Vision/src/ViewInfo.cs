/// <summary>
/// The camera view saved for the editor only, restored after the project is built.
/// </summary>
public class ViewInfo
{
    public VirtualTransform CameraPosition { get; set; }
}
