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
}
