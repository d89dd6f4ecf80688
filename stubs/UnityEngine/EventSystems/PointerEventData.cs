// Stands in for the Unity engine: UnityEngine.EventSystems.PointerEventData (no member is read).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
    }
}
