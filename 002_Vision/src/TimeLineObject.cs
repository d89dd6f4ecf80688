using UnityEngine;

namespace Vision.Module
{
    /// <summary>
    /// A scene object whose changes go into the editor's history, so that they can be taken back.
    /// </summary>
    public abstract class TimeLineObject : MonoBehaviour
    {
    }
}
