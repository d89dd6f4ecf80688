// Stands in for the Unity engine: UnityEventBase, the ordered list of listeners added in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal void Add(Delegate call)
        {
            listeners.Add(call);
        }

        // Removes every listener equal to the delegate: the same method group on the same target
        // matches, a new lambda does not.
        internal void Remove(Delegate call)
        {
            listeners.RemoveAll(listener => listener.Equals(call));
        }

        // A snapshot in the order added, so a listener may add or remove listeners while called.
        internal Delegate[] Listeners()
        {
            return listeners.ToArray();
        }
    }
}
