// Stands in for the Unity engine: UnityEngine.EventSystems.UIBehaviour, the base of the UI
// components. Its RequireComponent gives every UI component's object a RectTransform. It declares
// no messages, so a script's own Update or Awake hides nothing.
namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
