using UnityEngine;

/// <summary>
/// A row of toggle buttons of a properties panel.
/// </summary>
public class ToggleButtons : MonoBehaviour
{
}
