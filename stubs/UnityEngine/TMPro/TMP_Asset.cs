// Stands in for the Unity engine: TextMesh Pro's TMPro.TMP_Asset, the base of the font asset.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Asset : ScriptableObject
    {
    }
}
