/*
 * Checks the editor's camera roam mode. Space toggles roaming, which hides the cursor, shows the
 * roam hint and editing mask and sets the tool to None. Leaving roam restores all of these. Each
 * test starts from a reset engine with the scene built in the constructor, and drives it frame by
 * frame through EngineLoop's keys, axes and wheel.
 */
using Battlehub.RTCommon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The camera roam mode of the editor, in a scene holding the editor camera, the roam
/// hint panel, the runtime editor panel and the editing mask.
/// </summary>
public class CameraRoamTests
{
    readonly CameraRoamMode roam;
    readonly VisionRuntimeEditor runtime;

    public CameraRoamTests()
    {
        EngineLoop.Reset();
        var textPanel = new GameObject("text panel").AddComponent<TextPropertiesPanel>();
        textPanel.textInputField = textPanel.gameObject.AddComponent<InputField>();
        var cam = new GameObject("camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraView>();
        roam = cam.AddComponent<CameraRoamMode>();
        // The hint and mask start off and the tool at Move, so each can be seen to change when
        // roaming starts and to come back when it ends.
        new GameObject("roam hint").AddComponent<RoamingModePanel>().Disable();
        runtime = new GameObject("runtime editor").AddComponent<VisionRuntimeEditor>();
        runtime.Editor.Tools.Current = RuntimeTool.Move;
        new GameObject("mask").AddComponent<EditorOperateMask>().SetOff();
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// Press and release fall on separate frames, so the key goes down once and up once.
    /// </summary>
    static void Space()
    {
        EngineLoop.SetKey(KeyCode.Space, true);
        EngineLoop.RunFrame();
        EngineLoop.SetKey(KeyCode.Space, false);
        EngineLoop.RunFrame();
    }

    [Fact]
    public void SpaceRoamsMovingAndTurningTheCameraAndRestoresTheTool()
    {
        Space();
        Assert.True(CameraRoamMode.Roaming);
        Assert.True(RoamingModePanel.instance.isOn);
        Assert.True(EditorOperateMask.singleton.gameObject.activeSelf);
        Assert.False(Cursor.visible);
        Assert.Equal(RuntimeTool.None, runtime.Editor.Tools.Current);

        // One frame with Vertical at 1 should carry the camera 50/60 along z, and Mouse X at 30
        // should turn it 30 degrees about y with no roll.
        EngineLoop.SetAxis("Vertical", 1);
        EngineLoop.SetAxis("Mouse X", 30);
        EngineLoop.RunFrame();
        EngineLoop.SetAxis("Vertical", 0);
        EngineLoop.SetAxis("Mouse X", 0);
        Transform t = roam.transform;
        Assert.Equal(50f / 60, t.position.z, 3);
        Assert.Equal(30, t.localEulerAngles.y, 3);
        Assert.Equal(0, t.localEulerAngles.z, 3);

        Space();
        Assert.False(CameraRoamMode.Roaming);
        Assert.Equal(RuntimeTool.Move, runtime.Editor.Tools.Current);
        Assert.False(RoamingModePanel.instance.isOn);
        Assert.False(EditorOperateMask.singleton.gameObject.activeSelf);
        Assert.True(Cursor.visible);
        // On leaving, the orbit point is expected 50/60 in front of the camera along its forward
        // direction.
        Assert.True(t.position + t.forward * (50f / 60) == runtime.OrbitPosition);
    }

    [Fact]
    public void SpaceTypedIntoAFocusedFieldDoesNotRoam()
    {
        var field = new GameObject("field").AddComponent<TMPro.TMP_InputField>();
        field.ActivateInputField();
        // This frame lets the field take focus before Space is pressed.
        EngineLoop.RunFrame();
        Space();
        Assert.False(CameraRoamMode.Roaming);
    }

    [Fact]
    public void AltWithTheWheelSetsTheSpeedWithinItsRangeAndHoldsTheCamera()
    {
        Space();
        EngineLoop.SetKey(KeyCode.LeftAlt, true);
        EngineLoop.SetAxis("Vertical", 1);
        // Each pair is a wheel step and the speed expected after it: up to 55, held at the top of
        // 500 by a large step, then down to 5. With Alt held, the camera is expected to stay at
        // the origin even though Vertical is 1.
        foreach (var step in new[] { new[] { 1f, 55f }, new[] { 100f, 500f }, new[] { -9.9f, 5f } })
        {
            EngineLoop.SetMouseWheel(step[0]);
            EngineLoop.RunFrame();
            Assert.Equal(step[1], roam.RoamSpeed, 3);
        }
        Assert.Equal(Vector3.zero, roam.transform.position);
    }
}
