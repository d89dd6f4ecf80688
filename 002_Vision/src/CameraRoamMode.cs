/*
 * Toggles a free-fly camera mode with Space, unless a text element or input field has focus.
 * Turning it on shows the roaming panel, hides the cursor, locks the camera view, and saves the
 * current editor tool before setting it to None. Turning it off undoes these steps and restores
 * the saved tool. While roaming, holding Alt lets the mouse wheel scale the speed and shows a
 * slider. Without Alt, the movement axes move the object and the mouse turns it.
 */
using Battlehub.RTCommon;
using UnityEngine;
using UnityEngine.UI;

public class CameraRoamMode : MonoBehaviour, ICursorStateDriver
{
    /// <summary>
    /// Speed in units per second, kept in 5 to 500 by the clamp in RoamingMethod and by the slider
    /// range set in Start.
    /// </summary>
    [Range(5, 500)]
    public float RoamSpeed = 50f;
    [SerializeField]
    Slider SpeedDisplayer;
    [SerializeField]
    Text ValueText;

    /// <summary>
    /// Tool that was current when roaming began, stored as an int and cast back on exit.
    /// </summary>
    int lastMode = 0;
    /// <summary>
    /// Static, so one roaming flag is shared by all instances and callers; Start resets it to
    /// false.
    /// </summary>
    public static bool Roaming { get; set; } = false;

    CameraView view;


    public string StateDriverName => "CameraRoamMode";
    public bool StateInControl => Roaming;


    void Start()
    {
        view = GetComponent<CameraView>();
        Roaming = false;
        if (SpeedDisplayer)
        {
            SpeedDisplayer.minValue = 5;
            SpeedDisplayer.maxValue = 500;
            SpeedDisplayer.onValueChanged.AddListener((value) =>
            {
                if (ValueText)
                {
                    ValueText.text = ((int)value).ToString();
                }
            });
            // The slider starts hidden and is shown only while Alt is held during roaming.
            SpeedDisplayer.gameObject.SetActive(false);
        }
    }
    void Update()
    {
        RoamingSwitch();
        if (Roaming)
        {
            RoamingMethod();
        }
    }
    void RoamingSwitch()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (!Roaming)
            {
                if (MonoVisionText.AnyTextEditing)
                    return;
                else
                {
                    // If an input field of either UI system has focus, the Space press counts as
                    // typing and roaming does not start.
                    var unityUIs = FindObjectsOfType<UnityEngine.UI.InputField>();
                    foreach (var item in unityUIs)
                    {
                        if(item.isFocused)
                            return;
                    }
                    var tmpUis = FindObjectsOfType<TMPro.TMP_InputField>();
                    foreach (var item in tmpUis)
                    {
                        if (item.isFocused)
                            return;
                    }
                }

                EditorPanel<RoamingModePanel>.instance.Enable();
                CustomCursor.Hide();
                Roaming = true;
                view.LockCameraView();
                OnTurnOnRoamingMode();
            }
            else
            {
                Roaming = false;
                view.UnLockCameraView();
                CustomCursor.Show();
                EditorPanel<RoamingModePanel>.instance.Disable();
                EditorPanel<VisionRuntimeEditor>.instance.RecalculateOrbitPosition();
                OnShutdownRoamingMode();

            }
        }
    }
    void OnTurnOnRoamingMode()
    {
        Debug.Log("打开漫游模式");
        lastMode = (int)EditorPanel<VisionRuntimeEditor>.instance.Editor.Tools.Current;
        EditorPanel<VisionRuntimeEditor>.instance.Editor.Tools.Current = RuntimeTool.None;
        EditorOperateMask.singleton.SetOn();

    }

    private void OnShutdownRoamingMode()
    {
        Debug.Log("关闭漫游模式");
        EditorPanel<VisionRuntimeEditor>.instance.Editor.Tools.Current = (RuntimeTool)lastMode;
        EditorOperateMask.singleton.SetOff();

    }

    void EnableSpeedController()
    {
        SpeedDisplayer?.gameObject.SetActive(true);
    }
    void DisableSpeedController()
    {
        SpeedDisplayer?.gameObject.SetActive(false);
    }
    void RoamingMethod()
    {
       
        if (UserInputUtility.Alt)
        {
            EnableSpeedController();
        }
        else
        {
            DisableSpeedController();
        }

        if (UserInputUtility.Alt)
        {

            // Speed scales by a factor: a wheel reading of 0.1 turns 50 into 55, and -0.1 turns it
            // into 45, before the clamp.
            var scaleFactor = 1 + UserInputUtility.GetMouseWheel();
            RoamSpeed *= scaleFactor;
            RoamSpeed = Mathf.Clamp(RoamSpeed, 5, 500);
            if (SpeedDisplayer)
            {
                SpeedDisplayer.value = RoamSpeed;
            }
        }
        else
        {
            // Movement is in local space and scaled by deltaTime; vertical input moves forward,
            // horizontal moves right.
            transform.Translate(Vector3.forward * UserInputUtility.GetVertical() * RoamSpeed * Time.deltaTime);
            transform.Translate(Vector3.right * UserInputUtility.GetHorizontal() * RoamSpeed * Time.deltaTime);
            transform.Rotate(Vector3.up, UserInputUtility.GetMouseX());
            transform.Rotate(Vector3.left, UserInputUtility.GetMouseY());
            // Local yaw and pitch can build up roll, so z is zeroed each frame to keep the view
            // level.
            var angle = transform.localEulerAngles;
            angle.z = 0;
            transform.localEulerAngles = angle;
        }
    }
    /// <summary>
    /// Always Busy; StateInControl is true only while roaming.
    /// </summary>
    public CursorState GetState()
    {
        return CursorState.Busy;
    }
}
