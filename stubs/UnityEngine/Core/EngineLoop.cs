// Stand-in only (Unity has no such class): the frame runner that does the engine's part. The host
// and the tests call it; nothing in the project does. Each frame: pending scene load, time and
// input, Start, FixedUpdate (0..n times at the fixed step), Update, coroutines, LateUpdate,
// end-of-frame coroutines, then pending Destroys. Single-threaded: the main thread is the caller.
using System.Collections.Generic;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly Dictionary<System.Type, int> s_Orders = new Dictionary<System.Type, int>();
        private static bool s_Unsorted;

        public static bool HasQuit { get; internal set; }

        public static int ExitCode { get; internal set; }

        public static void RunFrame()
        {
            Debug.s_MainThread = Thread.CurrentThread;
            Debug.FlushThreadMessages();
            SceneManager.LoadPending();
            // Each frame advances time by exactly one step, whatever the real time taken: a target
            // of 30 gives deltaTime 1/30 ≈ 0.0333 s, and no target gives 1/60 ≈ 0.0167 s; Unity
            // measures real elapsed time instead, so here game time runs as fast as frames are
            // run.
            double step = Application.targetFrameRate > 0 ? 1.0 / Application.targetFrameRate : 1.0 / 60;
            Time.s_FrameCount++;
            Time.s_DeltaTime = (float)step;
            Time.s_Time += step;
            Input.BeginFrame();
            RunStarts();
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-9)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
            RunStarts();
            Broadcast("Update");
            StepCoroutines(false);
            Broadcast("LateUpdate");
            StepCoroutines(true);
            Screen.EndFrame();
            DestroyPending();
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                RunFrame();
            }
        }

        // Runs frames until Application.Quit goes through (or maxFrames); returns its exit code.
        public static int RunUntilQuit(int maxFrames = int.MaxValue)
        {
            for (int i = 0; i < maxFrames && !HasQuit; i++)
            {
                RunFrame();
            }
            return ExitCode;
        }

        // Destroys every object (OnDestroy runs) and clears scenes, time, input, quit state,
        // loaded bundles, and the static events of Application and SceneManager.
        public static void Reset()
        {
            Debug.s_MainThread = Thread.CurrentThread;
            foreach (GameObject go in GameObject.s_Live.ToArray())
            {
                if (go && go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (AssetBundle bundle in AssetBundle.s_Loaded.ToArray())
            {
                bundle.Unload(true);
            }
            GameObject.s_Live.Clear();
            Transform.s_Roots.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            Time.s_Time = Time.s_FixedTime = 0;
            Time.s_DeltaTime = 0f;
            Time.s_FrameCount = 0;
            Time.fixedDeltaTime = 0.02f;
            Input.Clear();
            Screen.s_Width = Screen.DefaultWidth;
            Screen.s_Height = Screen.DefaultHeight;
            Screen.s_Pending = null;
            Cursor.s_Texture = null;
            Cursor.visible = true;
            HasQuit = false;
            ExitCode = 0;
            Application.Clear();
            SceneManager.Clear();
            Debug.FlushThreadMessages();
        }

        // Input for the next frame.
        public static void SetMousePosition(Vector3 position)
        {
            Input.s_NextMouse = position;
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                Input.s_NextHeld.Add(key);
            }
            else
            {
                Input.s_NextHeld.Remove(key);
            }
        }

        // Holds until set again.
        public static void SetAxis(string name, float value)
        {
            Input.s_Axes[name] = value;
        }

        // One frame's turn of the wheel (notches, up positive).
        public static void SetMouseWheel(float delta)
        {
            Input.s_NextWheel = delta;
        }

        // The text typed in the next frame.
        public static void SetInputString(string text)
        {
            Input.s_NextString = text ?? string.Empty;
        }

        internal static void Register(MonoBehaviour script)
        {
            s_Behaviours.Add(script);
            s_Unsorted = true;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        // The scripts in execution order: [DefaultExecutionOrder] first, then creation order.
        private static MonoBehaviour[] Scripts()
        {
            if (s_Unsorted)
            {
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
                s_Behaviours.Sort((a, b) =>
                {
                    int byOrder = Order(a.GetType()).CompareTo(Order(b.GetType()));
                    // Ties go by id, which is creation order, so scripts of equal order always run
                    // in the same sequence; Unity gives no fixed order among scripts of equal
                    // execution order.
                    return byOrder != 0 ? byOrder : a.m_Id.CompareTo(b.m_Id);
                });
                s_Unsorted = false;
            }
            return s_Behaviours.ToArray();
        }

        private static int Order(System.Type type)
        {
            int order;
            if (!s_Orders.TryGetValue(type, out order))
            {
                var attribute = (DefaultExecutionOrder)System.Attribute.GetCustomAttribute(type,
                    typeof(DefaultExecutionOrder));
                s_Orders[type] = order = attribute != null ? attribute.order : 0;
            }
            return order;
        }

        // Start for every enabled script on an active object that has not started yet; also for
        // the scripts those Starts add.
        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour script in Scripts())
                {
                    if (!script.m_Started && script.m_Live && !script.m_Destroyed)
                    {
                        script.m_Started = true;
                        any = true;
                        script.Send("Start");
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                if (script.m_Started && script.m_Live && !script.m_Destroyed)
                {
                    script.Send(message);
                }
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.Done && c.Ready(endOfFrame))
                {
                    c.Advance();
                }
            }
            s_Coroutines.RemoveAll(c => c.Done);
        }

        /// <summary>
        /// Destroy takes effect here, after LateUpdate and after end-of-frame coroutines; Unity
        /// destroys before rendering, so in Unity an end-of-frame coroutine no longer sees an
        /// object destroyed earlier in that frame, while here it still does.
        /// </summary>
        private static void DestroyPending()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // Destroys at once: a game object with its children and components, a component alone
        // (not a Transform), or an asset. OnDisable then OnDestroy run on scripts that woke.
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            var component = obj as Component;
            if (component is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to "
                    + "destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            var scripts = new List<MonoBehaviour>();
            var objects = new List<GameObject>();
            if (obj is GameObject)
            {
                Collect((GameObject)obj, objects);
                foreach (GameObject go in objects)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is MonoBehaviour)
                        {
                            scripts.Add((MonoBehaviour)c);
                        }
                    }
                }
            }
            else if (obj is MonoBehaviour)
            {
                scripts.Add((MonoBehaviour)obj);
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (script.m_Live)
                {
                    script.m_Live = false;
                    script.Send("OnDisable");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                script.StopAllCoroutines();
                if (script.m_Awoken)
                {
                    script.m_Awoken = false;
                    script.Send("OnDestroy");
                }
            }
            obj.m_Destroyed = true;
            if (component != null)
            {
                component.gameObject.m_Components.Remove(component);
            }
            foreach (GameObject go in objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
                GameObject.s_Live.Remove(go);
            }
            if (objects.Count > 0)
            {
                objects[0].transform.Detach();
            }
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                Collect(child.gameObject, into);
            }
        }
    }
}
