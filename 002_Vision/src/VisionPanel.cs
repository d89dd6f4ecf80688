using UnityEngine;

/// <summary>
/// A panel of the player, shown and hidden through its object.
/// </summary>
public abstract class VisionPanel<T> : MonoBehaviour where T : VisionPanel<T>
{
    public bool IsOn => gameObject.activeSelf;

    protected abstract void Start();

    public void SetOn()
    {
        gameObject.SetActive(true);
    }

    public void SetOff()
    {
        gameObject.SetActive(false);
    }
}
