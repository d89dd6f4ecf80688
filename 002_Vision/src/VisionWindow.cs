using UnityEngine;

/// <summary>
/// A window of the program's pages, opened and closed by showing its object.
/// </summary>
public class VisionWindow : MonoBehaviour
{
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
