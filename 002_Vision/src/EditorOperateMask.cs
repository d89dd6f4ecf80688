using UnityEngine;

/// <summary>
/// Covers the editing view while the camera roams, so no gizmo or item reacts to the mouse.
/// </summary>
public class EditorOperateMask : MonoBehaviour
{
    public static EditorOperateMask singleton { get; private set; }

    private void Awake()
    {
        singleton = this;
    }

    public void SetOn()
    {
        gameObject.SetActive(true);
    }

    public void SetOff()
    {
        gameObject.SetActive(false);
    }
}
