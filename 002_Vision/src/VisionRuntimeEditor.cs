using Battlehub.RTCommon;
using UnityEngine;

/// <summary>
/// The panel of the 3-D runtime editor; while it is open, the 2-D editor keeps no selection.
/// </summary>
public class VisionRuntimeEditor : EditorPanel<VisionRuntimeEditor>
{
    public RuntimeEditor Editor { get; } = new RuntimeEditor();

    /// <summary>
    /// The point the camera turns about.
    /// </summary>
    public Vector3 OrbitPosition { get; private set; }

    /// <summary>
    /// Puts the turning point in front of the moved camera, as far from it as the old one was.
    /// </summary>
    public void RecalculateOrbitPosition()
    {
        Transform cam = CameraView.Singleton.transform;
        OrbitPosition = cam.position + cam.forward * (OrbitPosition - cam.position).magnitude;
    }
}
