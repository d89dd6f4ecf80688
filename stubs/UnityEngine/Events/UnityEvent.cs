// Stands in for the Unity engine: UnityEvent, an event without arguments.
namespace UnityEngine.Events
{
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Remove(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in Listeners())
            {
                listener();
            }
        }
    }
}
