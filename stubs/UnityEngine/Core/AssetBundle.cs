// Stands in for the Unity engine: AssetBundle. A bundle is a text file in a stand-in format: the
// first line "AssetBundle" (optionally followed by the bundle's name), then one line
// "<TypeName> <assetName>" per asset, e.g. "Material Ground". Each asset is a blank placeholder
// of that type. As in Unity, a bundle whose content is already loaded cannot load again (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        private readonly List<Object> assets = new List<Object>();
        private string content;

        private AssetBundle()
        {
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return Load(File.ReadAllBytes(path), Path.GetFileNameWithoutExtension(path));
        }

        /// <summary>
        /// The file is read and parsed at once, before the request is returned, so the request
        /// already holds its bundle; Unity loads the bundle in the background and the request
        /// completes on a later frame.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return Load(binary, string.Empty);
        }

        /// <summary>
        /// As with LoadFromFileAsync, the bytes are parsed at once here instead of in the
        /// background as in Unity.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            return new AssetBundleCreateRequest(LoadFromMemory(binary));
        }

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles()
        {
            return s_Loaded.ToArray();
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Object asset in assets)
            {
                if (asset is T)
                {
                    found.Add((T)asset);
                }
            }
            return found.ToArray();
        }

        // With unloadAllLoadedObjects the assets made from the bundle are destroyed too.
        public void Unload(bool unloadAllLoadedObjects)
        {
            s_Loaded.Remove(this);
            if (unloadAllLoadedObjects)
            {
                foreach (Object asset in assets)
                {
                    asset.m_Destroyed = true;
                }
            }
            m_Destroyed = true;
        }

        private static AssetBundle Load(byte[] binary, string fallbackName)
        {
            string text = binary == null ? string.Empty
                : Encoding.UTF8.GetString(binary).TrimStart('\uFEFF').Trim();
            string[] lines = text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            string header = lines.Length > 0 ? lines[0].Trim() : string.Empty;
            if (header != "AssetBundle" && !header.StartsWith("AssetBundle ", StringComparison.Ordinal))
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + fallbackName + "'.");
                return null;
            }
            foreach (AssetBundle loaded in s_Loaded)
            {
                if (loaded.content == text)
                {
                    Debug.LogError("The AssetBundle '" + fallbackName + "' can't be loaded because another "
                        + "AssetBundle (" + loaded.name + ") with the same files is already loaded.");
                    return null;
                }
            }
            var bundle = new AssetBundle { content = text };
            string bundleName = header.Substring("AssetBundle".Length).Trim();
            bundle.name = bundleName.Length > 0 ? bundleName : fallbackName;
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                int space = line.IndexOf(' ');
                if (space <= 0)
                {
                    continue;
                }
                Type type = FindType(line.Substring(0, space));
                string assetName = line.Substring(space + 1).Trim();
                Object asset = type != null ? Resources.CreateAsset(type, assetName) : null;
                if (asset != null)
                {
                    bundle.assets.Add(asset);
                }
                else
                {
                    Debug.LogWarning("AssetBundle " + bundle.name + ": cannot make '" + line + "'.");
                }
            }
            s_Loaded.Add(bundle);
            return bundle;
        }

        // An engine type by its short or full name, else a type of that name in any loaded assembly.
        private static Type FindType(string typeName)
        {
            var assemblies = new List<System.Reflection.Assembly> { typeof(Object).Assembly };
            assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            foreach (System.Reflection.Assembly assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (System.Reflection.ReflectionTypeLoadException)
                {
                    continue;
                }
                foreach (Type t in types)
                {
                    if ((t.Name == typeName || t.FullName == typeName) && typeof(Object).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            return null;
        }
    }
}
