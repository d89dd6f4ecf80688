using UnityEngine;

/// <summary>
/// A panel of which the program has one; IsOn tells whether it is open.
/// </summary>
public class MonoUISingleton<T> : MonoBehaviour where T : MonoUISingleton<T>
{
    public static T Instance { get; private set; }

    public static bool IsOn => Instance && Instance.gameObject.activeInHierarchy;

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
