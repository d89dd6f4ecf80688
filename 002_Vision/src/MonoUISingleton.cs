using UnityEngine;

/// <summary>
/// A panel of which the program has one; InOn tells whether it is open.
/// </summary>
public class MonoUISingleton<T> : MonoBehaviour where T : MonoUISingleton<T>
{
    public static T Instance { get; private set; }

    public static bool InOn => Instance && Instance.gameObject.activeInHierarchy;

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
