// Stands in for the Unity engine: SceneManager, Scene and LoadSceneMode. Engine scenes are not
// written, so a loaded scene starts empty. LoadScene takes effect at the start of the next frame:
// every root object not marked DontDestroyOnLoad is destroyed, sceneUnloaded is raised for the old
// scene, then sceneLoaded for the new one.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(int buildIndex)
        {
            this.buildIndex = buildIndex;
        }

        public int buildIndex { get; private set; }

        public string name
        {
            get { return "Scene" + buildIndex; }
        }
    }

    public static class SceneManager
    {
        private static Scene s_Active = new Scene(0);
        private static int? s_Pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            s_Pending = sceneBuildIndex;
        }

        internal static void LoadPending()
        {
            if (!s_Pending.HasValue)
            {
                return;
            }
            var scene = new Scene(s_Pending.Value);
            s_Pending = null;
            foreach (Transform root in Transform.s_Roots.ToArray())
            {
                if (root && !root.gameObject.m_DontDestroyOnLoad)
                {
                    EngineLoop.DestroyNow(root.gameObject);
                }
            }
            Scene old = s_Active;
            s_Active = scene;
            Raise(() => sceneUnloaded?.Invoke(old));
            Raise(() => sceneLoaded?.Invoke(scene, LoadSceneMode.Single));
        }

        private static void Raise(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Clear()
        {
            s_Active = new Scene(0);
            s_Pending = null;
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
