using UnityEngine;

/// <summary>
/// An editor side panel, reached through its one instance; OnVisibleChanged tells when it is
/// shown or hidden, so it can fill itself from the selection.
/// </summary>
public abstract class EditorPanel<T> : MonoBehaviour where T : EditorPanel<T>
{
    public static T instance { get; private set; }

    public UnityBoolEvent OnVisibleChanged { get; } = new UnityBoolEvent();

    protected virtual void Awake()
    {
        instance = (T)this;
    }

    /// <summary>
    /// True while the panel is shown: its object is active in the scene.
    /// </summary>
    public bool isOn => gameObject.activeInHierarchy;

    /// <summary>
    /// Shows the panel.
    /// </summary>
    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Showing or hiding the panel's object tells the listeners of OnVisibleChanged.
    /// </summary>
    protected virtual void OnEnable()
    {
        OnVisibleChanged.Invoke(true);
    }

    protected virtual void OnDisable()
    {
        OnVisibleChanged.Invoke(false);
    }
}
