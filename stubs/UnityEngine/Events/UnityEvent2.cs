// Stands in for the Unity engine: UnityEvent<T0, T1>, abstract as before Unity 2020.2 (the
// scripts derive their own event classes from it).
namespace UnityEngine.Events
{
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            Remove(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> listener in Listeners())
            {
                listener(arg0, arg1);
            }
        }
    }
}
