// Stands in for the Unity engine: Behaviour, a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        // Turning a script on or off on an active object sends it OnEnable or OnDisable.
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                (this as MonoBehaviour)?.Refresh();
            }
        }
    }
}
