// Stands in for the Unity engine: the values a coroutine yields (YieldInstruction,
// WaitForEndOfFrame, WaitForSeconds, Coroutine, AsyncOperation, AssetBundleCreateRequest).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Resumes after LateUpdate, at the end of the frame it was yielded in.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Resumes once Time.time has moved on by the given seconds.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    // Resumes once isDone; Unity's loads here finish at once, web requests on a worker thread.
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool m_Done;

        public bool isDone
        {
            get { return m_Done; }
        }

        public float progress
        {
            get { return m_Done ? 1f : 0f; }
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
            m_Done = true;
        }

        public AssetBundle assetBundle { get; private set; }
    }

    // A running routine: a stack of enumerators, the innermost yielded IEnumerator on top.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitFor;
        private int waitFrame;
        private double waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            stack.Push(routine);
        }

        internal bool Done
        {
            get { return stack.Count == 0; }
        }

        internal void Stop()
        {
            stack.Clear();
        }

        // Whether the yielded value lets the routine go on in this phase of the frame.
        internal bool Ready(bool endOfFrame)
        {
            if (waitFor is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (waitFor is Coroutine)
            {
                return ((Coroutine)waitFor).Done;
            }
            if (Time.frameCount <= waitFrame)
            {
                return false;
            }
            if (waitFor is WaitForSeconds)
            {
                return Time.s_Time >= waitUntil;
            }
            if (waitFor is AsyncOperation)
            {
                return ((AsyncOperation)waitFor).isDone;
            }
            return true;
        }

        // Runs the routine to its next yield. A finished nested routine hands back to its caller
        // at once; an exception is logged and ends the whole routine.
        internal void Advance()
        {
            while (stack.Count > 0)
            {
                if (!m_Owner)
                {
                    stack.Clear();
                    return;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    stack.Clear();
                    Debug.LogException(e);
                    return;
                }
                if (stack.Count == 0 || stack.Peek() != top)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                waitFor = top.Current;
                if (waitFor is IEnumerator)
                {
                    stack.Push((IEnumerator)waitFor);
                    continue;
                }
                waitFrame = Time.frameCount;
                if (waitFor is WaitForSeconds)
                {
                    waitUntil = Time.s_Time + ((WaitForSeconds)waitFor).m_Seconds;
                }
                return;
            }
        }
    }
}
