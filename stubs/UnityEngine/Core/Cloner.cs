// Stands in for the Unity engine: the copying behind Object.Instantiate. A game object is cloned
// with its whole hierarchy: every component is copied field by field (base-class private fields
// too); references into the cloned hierarchy are pointed at the copies; lists, arrays and
// dictionaries get their own copies (so a copied Material keeps its own values); UnityEvent fields
// get a fresh event of their type (runtime listeners are not copied) and delegate fields start
// empty, as Unity does not copy them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool underParent)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                Object copy = original.ShallowCopy();
                copy.m_Id = Object.NextId();
                copy.name = original.name + "(Clone)";
                CopyContainers(copy, new Dictionary<Object, Object>());
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            var clones = new List<GameObject>();
            CloneObject(root, map, clones);
            foreach (GameObject go in clones)
            {
                foreach (Component c in go.m_Components)
                {
                    CopyContainers(c, map);
                }
            }

            Transform source = root.transform;
            Transform rootClone = clones[0].transform;
            rootClone.m_Parent = null;
            if (underParent)
            {
                rootClone.AddToParent(parent, -1);
            }
            else
            {
                rootClone.AddToParent(null, -1);
                rootClone.m_LocalPosition = source.position;
                rootClone.m_LocalRotation = source.rotation;
                rootClone.m_LocalScale = source.lossyScale;
            }
            clones[0].name = root.name + "(Clone)";

            foreach (GameObject go in clones)
            {
                foreach (Component c in go.m_Components)
                {
                    var script = c as MonoBehaviour;
                    if (script != null)
                    {
                        EngineLoop.Register(script);
                    }
                }
            }
            foreach (GameObject go in clones)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    (c as MonoBehaviour)?.Activate();
                }
            }
            return map[original];
        }

        // Copies the game object and its components, then its children, in hierarchy order.
        private static void CloneObject(GameObject source, Dictionary<Object, Object> map,
            List<GameObject> clones)
        {
            var go = new GameObject(source.name, false);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            map[source] = go;
            clones.Add(go);
            foreach (Component c in source.m_Components)
            {
                var copy = (Component)c.ShallowCopy();
                copy.m_Id = Object.NextId();
                copy.m_GameObject = go;
                var script = copy as MonoBehaviour;
                if (script != null)
                {
                    script.m_Awoken = false;
                    script.m_Started = false;
                    script.m_Live = false;
                }
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CloneObject(child.gameObject, map, clones);
            }
        }

        private static Object Mapped(Object o, Dictionary<Object, Object> map)
        {
            Object copy;
            return o != null && map.TryGetValue(o, out copy) ? copy : o;
        }

        // Gives the copy its own lists, arrays and events, and points references at the copies.
        private static void CopyContainers(object copy, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in Fields(copy.GetType()))
            {
                object value = field.GetValue(copy);
                if (value == null || value is string || field.FieldType.IsValueType)
                {
                    continue;
                }
                // A reference to any other class, such as an instance of a [Serializable] class,
                // stays shared by original and copy; Unity gives the copy its own instance.
                object replaced = value;
                Type type = value.GetType();
                if (value is Object)
                {
                    replaced = Mapped((Object)value, map);
                }
                else if (value is UnityEventBase)
                {
                    replaced = Activator.CreateInstance(type, true);
                }
                else if (value is Delegate)
                {
                    replaced = null;
                }
                else if (value is Array)
                {
                    var array = (Array)((Array)value).Clone();
                    for (int i = 0; i < array.Length; i++)
                    {
                        var element = array.GetValue(i) as Object;
                        if (element != null)
                        {
                            array.SetValue(Mapped(element, map), i);
                        }
                    }
                    replaced = array;
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(type, value);
                    for (int i = 0; i < list.Count; i++)
                    {
                        var element = list[i] as Object;
                        if (element != null)
                        {
                            list[i] = Mapped(element, map);
                        }
                    }
                    replaced = list;
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    // The copied dictionary is new, but its keys and values are the original's and
                    // are not pointed at the clones; Unity does not serialize dictionaries, so a
                    // Unity clone does not carry the original's entries.
                    replaced = Activator.CreateInstance(type, value);
                }
                if (!ReferenceEquals(replaced, value))
                {
                    field.SetValue(copy, replaced);
                }
            }
        }

        /// <summary>
        /// Every instance field is gathered, public or private, serialized or not, so all of them
        /// are copied; Unity's Instantiate copies only the fields it serializes, and the rest keep
        /// what the new object's own initializers give them.
        /// </summary>
        private static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (!s_Fields.TryGetValue(type, out fields))
            {
                var all = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    all.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                s_Fields[type] = fields = all.ToArray();
            }
            return fields;
        }
    }
}
