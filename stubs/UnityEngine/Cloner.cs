// Part of the engine stand-in: Instantiate's copy of a GameObject hierarchy, with references inside the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const int MaxDepth = 7;

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject;
            if (sourceGo == null && original is Component)
                sourceGo = ((Component)original).gameObject;
            if (sourceGo == null)
            {
                Object copy = original.CopyAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.Defer(true);
            try
            {
                root = CopyTree(sourceGo, map);
                foreach (KeyValuePair<Object, Object> p in map)
                {
                    Component src = p.Key as Component;
                    if (src != null && !(src is Transform))
                        CopyFields(src, (Component)p.Value, map);
                }
                root.name = sourceGo.name + "(Clone)";
                if (parent != null)
                    root.transform.SetParent(parent, false);
                if (place)
                {
                    root.transform.position = position;
                    root.transform.rotation = rotation;
                }
            }
            finally
            {
                Engine.Defer(false);
            }
            Engine.RefreshTree(root);
            Object result;
            map.TryGetValue(original, out result);
            return result;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeSelfFlag = source.activeSelfFlag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component copy = go.AddComponent(c.GetType());
                if (c is Behaviour)
                    ((Behaviour)copy).EnabledFlag = ((Behaviour)c).EnabledFlag;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Copied(f, stub))
                        continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
                }
            }
            target.EngineCloned(source);
        }

        // Game scripts: the fields Unity serializes (public or [SerializeField]); stand-ins: all their fields. Never delegates.
        static bool Copied(FieldInfo f, bool stub)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            Type ft = f.FieldType;
            if (typeof(Delegate).IsAssignableFrom(ft))
                return false;
            if (stub)
                return true;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                return false;
            return Serializable(ft);
        }

        static bool Serializable(Type ft)
        {
            if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft))
                return true;
            // Unlike Unity, which serializes neither jagged arrays nor nested lists, this accepts
            // an array or List whose element type is itself an array or List, so such fields are
            // copied into the clone.
            if (ft.IsArray)
                return ft.GetArrayRank() == 1 && Serializable(ft.GetElementType());
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(ft.GetGenericArguments()[0]);
            if (ft.IsValueType)
                return ft.Namespace == "UnityEngine" || IsMarkedSerializable(ft);
            return ft.IsClass && !ft.IsAbstract && IsMarkedSerializable(ft) && !typeof(IDictionary).IsAssignableFrom(ft);
        }

        static bool IsMarkedSerializable(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType)
                return value;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    list.Add(CopyValue(item, map, depth));
                return list;
            }
            if (IsMarkedSerializable(t) && !typeof(IDictionary).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && depth < MaxDepth)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                // Every instance field of a nested serializable object is copied here, including
                // private, [NonSerialized] and delegate fields. Unity's clone carries only the
                // fields it serializes.
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsLiteral)
                            f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
