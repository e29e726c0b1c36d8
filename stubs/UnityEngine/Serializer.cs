// Stand-in for Unity's serializer where the scripts depend on it: the default values a new
// component's serialized fields get, and the copy that Instantiate makes of a hierarchy, with
// references inside the original pointed at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Nested serializable classes are filled and copied only to this depth in this stub, while
        /// Unity's serializer stops at ten levels.
        /// </summary>
        const int MaxDepth = 7;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System"))
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

        /// <summary>Serialized fields of a class type are never null on a new object.</summary>
        internal static void FillDefaults(object target, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type type = f.FieldType;
                object value = null;
                if (type == typeof(string)) value = string.Empty;
                else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                else if (IsList(type)) value = Activator.CreateInstance(type);
                else if (type == typeof(AnimationCurve)) value = new AnimationCurve();
                else if (IsSerializableClass(type) && depth < MaxDepth)
                {
                    value = Activator.CreateInstance(type, true);
                    FillDefaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = f.GetValue(from);
                if (TryCopy(value, f.FieldType, map, depth, out object copy)) f.SetValue(to, copy);
            }
        }

        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (ReferenceEquals(value, null)) return true;
            Type actual = value.GetType();
            if (value is Object obj)
            {
                if (map.TryGetValue(obj, out Object clone)) copy = clone;
                return true;
            }
            if (actual.IsValueType || actual == typeof(string) || value is AnimationCurve) return true;
            if (value is Events.UnityEventBase unityEvent)
            {
                copy = unityEvent.CloneWith(map);
                return true;
            }
            if (actual.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(actual.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    if (TryCopy(source.GetValue(i), actual.GetElementType(), map, depth, out object item)) array.SetValue(item, i);
                copy = array;
                return true;
            }
            if (IsList(actual))
            {
                IList list = (IList)Activator.CreateInstance(actual);
                foreach (object element in (IList)value)
                    list.Add(TryCopy(element, actual.GetGenericArguments()[0], map, depth, out object item) ? item : null);
                copy = list;
                return true;
            }
            if (IsSerializableClass(actual) && depth < MaxDepth)
            {
                copy = Activator.CreateInstance(actual, true);
                CopyFields(value, copy, map, depth + 1);
                return true;
            }
            return false;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serializer.CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                // The copy keeps the original's name unchanged here, unlike Unity, which appends
                // "(Clone)" to the name of any instantiated object.
                copy.name = original.name;
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneObjects(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component)
                    Serializer.CopyFields(pair.Key, pair.Value, map, 0);
            root.name = source.name + "(Clone)";
            root.isAsset = false;
            Engine.roots.Add(root);
            if (parent != null) root.transform.SetParent(parent, false);
            if (root.activeInHierarchy) Engine.HierarchyActiveChanged(root, true);
            return map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, false);
            go.active = source.active;
            go.isAsset = true;
            map[source] = go;
            Transform old = go.transform;
            go.components.Clear();
            foreach (Component c in source.components)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                map[c] = copy;
                if (c is MonoBehaviour mb)
                {
                    ((MonoBehaviour)copy).isEnabled = mb.isEnabled;
                    Engine.behaviours.Add((MonoBehaviour)copy);
                }
                else if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneObjects(child.gameObject, map);
                childCopy.isAsset = false;
                childCopy.transform.SetParentQuiet(go.transform);
            }
            return go;
        }
    }
}
