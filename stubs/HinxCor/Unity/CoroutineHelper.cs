// Replaces the maker's HinxCor library (HinxCor.Unity.CoroutineHelper), written from its callers.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace HinxCor.Unity
{
    /// <summary>
    /// Runs coroutines, delayed actions and main-thread jobs for code that is not a MonoBehaviour.
    /// Everything runs on one host component, on a game object kept across scene loads; the host is
    /// made on first use and made again if something destroyed it.
    /// </summary>
    public static class CoroutineHelper
    {
        private static readonly ConcurrentQueue<Action> jobs = new ConcurrentQueue<Action>();
        private static Host host;
        private static Thread mainThread;

        /// <summary>Starts the coroutine on the host; its first step runs at once.</summary>
        public static Coroutine PushCoroutine(IEnumerator routine)
        {
            return GetHost().StartCoroutine(routine);
        }

        /// <summary>Starts the coroutine on the host, as PushCoroutine does.</summary>
        public static Coroutine Run(IEnumerator routine)
        {
            return PushCoroutine(routine);
        }

        /// <summary>Runs the action after the given seconds of game time, or next frame for 0 or less.</summary>
        public static Coroutine DoInLater(Action action, float seconds)
        {
            return PushCoroutine(Later(action, seconds));
        }

        /// <summary>
        /// Queues the action from any thread; the host runs queued jobs on the main thread in its
        /// next Update. Off the main thread a missing host is not made (the engine is not
        /// thread-safe): the jobs wait until a main-thread call makes it. Before any host has
        /// lived, the caller is taken as the main thread (DownloadHelper.CheckSUM, which the
        /// launcher calls in Awake, makes the host early).
        /// </summary>
        public static void PushJob(Action job)
        {
            if (job == null)
            {
                throw new ArgumentNullException(nameof(job));
            }
            jobs.Enqueue(job);
            if (mainThread == null || mainThread == Thread.CurrentThread)
            {
                GetHost();
            }
        }

        /// <summary>
        /// Makes the host if it is missing; the calling thread is taken as the main thread until
        /// the host's Update sees which thread runs frames.
        /// </summary>
        internal static Host GetHost()
        {
            if (host == null)
            {
                mainThread = Thread.CurrentThread;
                var hostObject = new GameObject("HinxCor.CoroutineHelper");
                UnityEngine.Object.DontDestroyOnLoad(hostObject);
                host = hostObject.AddComponent<Host>();
            }
            return host;
        }

        private static IEnumerator Later(Action action, float seconds)
        {
            if (seconds > 0f)
            {
                yield return new WaitForSeconds(seconds);
            }
            else
            {
                yield return null;
            }
            action();
        }

        internal sealed class Host : MonoBehaviour
        {
            private void Update()
            {
                // The thread that runs frames is the main thread.
                mainThread = Thread.CurrentThread;
                // Only the jobs queued before this frame's run; one that throws is logged and the
                // rest still run.
                for (int count = jobs.Count; count > 0 && jobs.TryDequeue(out Action job); count--)
                {
                    try
                    {
                        job();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }

            private void OnDestroy()
            {
                // Whoever runs frames next (a test may use another thread) makes the host again.
                mainThread = null;
            }
        }
    }
}
