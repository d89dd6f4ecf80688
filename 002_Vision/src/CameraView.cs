using UnityEngine;

/// <summary>
/// The editor's camera, which the user turns about the scene and zooms with the mouse.
/// </summary>
public class CameraView : MonoBehaviour
{
    public static CameraView Singleton { get; private set; }

    /// <summary>
    /// The field of view of the camera; ResetCameraFov goes back to the one it started with.
    /// </summary>
    public static float CameraFov
    {
        get { return Singleton.cam.fieldOfView; }
        set { Singleton.cam.fieldOfView = value; }
    }

    public static void ResetCameraFov()
    {
        CameraFov = Singleton.defaultFov;
    }

    /// <summary>
    /// True while the camera moves to the viewpoint given to FocusTo.
    /// </summary>
    public bool Easing { get; private set; }

    Camera cam;
    /// <summary>
    /// While locked (roaming), the camera does not ease to a viewpoint.
    /// </summary>
    bool locked;
    float defaultFov;
    Vector3 fromPosition;
    Quaternion fromRotation;
    VirtualTransform target;
    float duration, elapsed;

    private void Awake()
    {
        Singleton = this;
        cam = GetComponent<Camera>();
        defaultFov = cam.fieldOfView;
    }

    /// <summary>
    /// Moves the camera to the viewpoint, easing in and out over the given seconds; no time
    /// puts it there at once.
    /// </summary>
    public void FocusTo(VirtualTransform target, float duration = 0)
    {
        if (locked)
            return;
        if (duration <= 0)
        {
            Easing = false;
            transform.position = target.Position;
            transform.rotation = target.Rotation;
            return;
        }
        fromPosition = transform.position;
        fromRotation = transform.rotation;
        this.target = target;
        this.duration = duration;
        elapsed = 0;
        Easing = true;
    }

    /// <summary>
    /// Puts the camera on the viewpoint at once.
    /// </summary>
    public void FocusTo_0(VirtualTransform target)
    {
        FocusTo(target, 0);
    }

    public void LockCameraView()
    {
        locked = true;
        Easing = false;
    }

    public void UnLockCameraView()
    {
        locked = false;
    }

    private void Update()
    {
        if (!Easing)
            return;
        elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(elapsed / duration);
        t = t * t * (3 - 2 * t);
        transform.position = Vector3.Lerp(fromPosition, target.Position, t);
        transform.rotation = Quaternion.Slerp(fromRotation, target.Rotation, t);
        Easing = elapsed < duration;
    }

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
