// Stands in for the Unity engine: UnityEngine.EventSystems.IPointerDownHandler.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
