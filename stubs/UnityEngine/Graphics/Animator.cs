// Stands in for the Unity engine: Animator, which keeps the parameter values it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            return integers.TryGetValue(name, out value) ? value : 0;
        }
    }
}
