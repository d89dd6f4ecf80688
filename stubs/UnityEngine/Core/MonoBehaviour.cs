// Stands in for the Unity engine: MonoBehaviour, the base of scripts. Messages (Awake, Start,
// Update ...) are found by name at any access level, the most derived declaration first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal bool m_Awoken;
        internal bool m_Started;

        // OnEnable has been sent and OnDisable not since.
        internal bool m_Live;

        // Starts the routine at once; it runs up to its first yield before this returns.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name
                    + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            EngineLoop.s_Coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.s_Coroutines)
            {
                if (c.m_Owner == this)
                {
                    c.Stop();
                }
            }
        }

        internal void Activate()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Send("Awake");
            }
            Refresh();
        }

        internal void Deactivate()
        {
            Refresh();
            StopAllCoroutines();
        }

        // Sends OnEnable or OnDisable when being enabled on an active object has changed.
        internal void Refresh()
        {
            bool live = m_Awoken && m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;
            if (live != m_Live)
            {
                m_Live = live;
                Send(live ? "OnEnable" : "OnDisable");
            }
        }

        // Calls the message if the class declares it; an exception is logged, as Unity does.
        internal void Send(string message)
        {
            MethodInfo method = FindMessage(GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            Dictionary<string, MethodInfo> messages;
            if (!s_Messages.TryGetValue(type, out messages))
            {
                s_Messages[type] = messages = new Dictionary<string, MethodInfo>();
            }
            MethodInfo method;
            if (!messages.TryGetValue(message, out method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                }
                messages[message] = method;
            }
            return method;
        }
    }
}
