// Stand-in for the Unity engine (UnityEngine): Instantiate's field copying and serialized-field defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

internal static class Serialization
{
    private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
    private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    private static bool IsStub(Type t) => t.Assembly == typeof(Object).Assembly;

    private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    private static bool IsSerializableClass(Type t)
    {
        return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && (t.IsDefined(typeof(SerializableAttribute), false) || IsStub(t));
    }

    // Stub types: every instance field below Component (not the hierarchy links); game types: Unity's serialized fields.
    internal static FieldInfo[] Fields(Type type)
    {
        if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
        {
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                list.AddRange(t.GetFields(Declared).Where(f => IsStub(t)
                    ? t != typeof(Transform) || f.Name.Contains("k__BackingField")
                    : (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && !f.IsInitOnly && !f.IsLiteral));
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
        }
        return fields;
    }

    // Null serialized fields of game types get "" / empty arrays and lists / new [Serializable] instances, one level deep.
    internal static void ApplyDefaults(object target, int depth = 0)
    {
        if (IsStub(target.GetType()) || depth > 1)
        {
            return;
        }
        foreach (FieldInfo f in Fields(target.GetType()).Where(f => f.GetValue(target) == null))
        {
            Type t = f.FieldType;
            object value = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                : IsList(t) || (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null) ? Activator.CreateInstance(t) : null;
            if (value != null)
            {
                ApplyDefaults(value, depth + 1);
                f.SetValue(target, value);
            }
        }
    }

    internal static void CopyFields(object source, object target, Dictionary<object, object> map)
    {
        foreach (FieldInfo f in Fields(source.GetType()))
        {
            Type ft = f.FieldType;
            bool unityWouldSkip = typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface || (ft.IsGenericType && !IsList(ft) && !IsStub(ft));
            if (IsStub(f.DeclaringType) || !unityWouldSkip)
            {
                f.SetValue(target, Copy(f.GetValue(source), map));
            }
        }
    }

    // References into the cloned hierarchy are remapped; containers and serializable instances are copied; other objects shared.
    private static object Copy(object value, Dictionary<object, object> map)
    {
        if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
        {
            return value;
        }
        if (map.TryGetValue(value, out object mapped) || value is Object)
        {
            return mapped ?? value;
        }
        Type t = value.GetType();
        if (value is Delegate d)
        {
            Delegate[] parts = d.GetInvocationList();
            if (parts.Length > 1)
            {
                return Delegate.Combine(parts.Select(p => (Delegate)Copy(p, map)).ToArray());
            }
            return d.Target is Object && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(t, target, d.Method) : d;
        }
        if (value is Array array)
        {
            Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
            map[value] = copy;
            for (int i = 0; i < array.Length; i++)
            {
                copy.SetValue(Copy(array.GetValue(i), map), i);
            }
            return copy;
        }
        if (IsList(t))
        {
            var copy = (IList)Activator.CreateInstance(t);
            map[value] = copy;
            foreach (object item in (IList)value)
            {
                copy.Add(Copy(item, map));
            }
            return copy;
        }
        if (IsSerializableClass(t) || (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) && !IsStub(t)))
        {
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            if (t.IsClass)
            {
                // Because serializable class instances enter the map, two fields sharing one
                // instance in the original share one copy in the clone; Unity's plain serialized
                // fields copy such an instance separately for each field, with no shared
                // references.
                map[value] = copy;
            }
            for (Type bt = t; bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(Declared))
                {
                    f.SetValue(copy, Copy(f.GetValue(value), map));
                }
            }
            return copy;
        }
        // Any other object, such as an instance of a class without [Serializable] held in a public
        // field of a game type, is shared with the original here; Unity does not serialize such a
        // field, so it would not be copied.
        return value;
    }
}

internal static class Cloner
{
    // Without a position the clone keeps the original's world pose, or its local pose under a given parent.
    internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
    {
        GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject clone = Build(source.transform, map, UnityHost.buildingAssets);
        foreach (var pair in map.ToArray().Where(p => p.Key is Component))
        {
            Serialization.CopyFields(pair.Key, pair.Value, map);
        }
        Transform t = clone.transform;
        t.SetParentRaw(parent);
        if (position.HasValue || parent == null)
        {
            t.position = position ?? source.transform.position;
            t.rotation = rotation ?? source.transform.rotation;
        }
        clone.name = source.name + "(Clone)";
        World.RefreshActive(clone);
        return (Object)map[original];
    }

    private static GameObject Build(Transform source, Dictionary<object, object> map, bool asset)
    {
        GameObject from = source.gameObject;
        var go = new GameObject(from.name, asset, source is RectTransform) { tag = from.tag, layer = from.layer };
        go.SetActiveRaw(from.activeSelf);
        map[from] = go;
        map[source] = go.transform;
        foreach (Component c in from.components.Where(c => !(c is Transform) && !c.destroyed).ToArray())
        {
            map[c] = World.Create(go, c.GetType());
        }
        foreach (Transform child in source.children.ToArray())
        {
            Build(child, map, asset).transform.SetParentRaw(go.transform);
        }
        return go;
    }
}
