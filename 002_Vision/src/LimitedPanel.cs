using UnityEngine;

/// <summary>
/// The container of the old online skybox list (SkyboxInfoListManagerOnline, kept out of use).
/// </summary>
public class LimitedPanel : MonoBehaviour
{
}
