// Stands in for the Unity engine: Resources. There are no packed resources: Load gives a blank
// placeholder asset of the asked type, named after the last part of the path, the same one for
// the same path and type.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).FullName + ":" + path;
            Object asset;
            if (!s_Loaded.TryGetValue(key, out asset) || !asset)
            {
                asset = CreateAsset(typeof(T), path.Substring(path.LastIndexOf('/') + 1));
                s_Loaded[key] = asset;
            }
            return asset as T;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { m_Done = true };
        }

        // A blank asset: a prefab (an object outside the scenes) for a game object or component
        // type, else an instance made with the parameterless constructor, or with the first
        // constructor that accepts default arguments. Null when the type allows neither.
        internal static Object CreateAsset(Type type, string name)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = new GameObject(name, true);
                prefab.Attach(new Transform());
                return type == typeof(GameObject) ? prefab : (Object)prefab.AddComponent(type);
            }
            if (type.IsAbstract)
            {
                return null;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var ctors = new List<ConstructorInfo>(type.GetConstructors(flags));
            ctors.Sort((a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
            foreach (ConstructorInfo ctor in ctors)
            {
                ParameterInfo[] parameters = ctor.GetParameters();
                var args = new object[parameters.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    Type p = parameters[i].ParameterType;
                    args[i] = p.IsValueType ? Activator.CreateInstance(p) : null;
                }
                try
                {
                    var asset = (Object)ctor.Invoke(args);
                    asset.name = name;
                    return asset;
                }
                catch (TargetInvocationException)
                {
                }
            }
            return null;
        }
    }
}
