using UnityEngine;

/// <summary>
/// The editor's camera, which the user turns about the scene and zooms with the mouse.
/// </summary>
public class CameraView : MonoBehaviour
{
    public enum CameraTransformType
    {
        None,
        Rotate,
        Zoom,
    }

    /// <summary>
    /// What the user does to the camera this frame: Alt with the left button held turns it, a
    /// turn of the wheel zooms it.
    /// </summary>
    public static CameraTransformType TCamType
    {
        get
        {
            if (UserInputUtility.Alt && UserInputUtility.Get(0))
            {
                return CameraTransformType.Rotate;
            }
            return UserInputUtility.GetMouseWheel() != 0 ? CameraTransformType.Zoom : CameraTransformType.None;
        }
    }
}
