// Stand-in for Unity's serializer as Instantiate and AddComponent use it: which fields are serialized,
// empty instances for null serializable fields, and the cloning of whole hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

internal static class Cloner
{
    static readonly Dictionary<Type, FieldInfo[]> fieldsCache = new Dictionary<Type, FieldInfo[]>();

    // Public or [SerializeField] instance fields of serializable types, neither [NonSerialized] nor readonly.
    internal static FieldInfo[] SerializedFields(Type type)
    {
        if (fieldsCache.TryGetValue(type, out FieldInfo[] cached))
            return cached;
        List<FieldInfo> fields = new List<FieldInfo>();
        for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                    fields.Add(f);
        return fieldsCache[type] = fields.ToArray();
    }

    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    // [Serializable] types of the game or of the stand-in; not delegates, not the .NET library's.
    static bool IsUserSerializable(Type t)
    {
        return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t)
            && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
    }

    static bool IsSerializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            return true;
        Type element = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        if (element != null)
            return !element.IsArray && !IsList(element) && IsSerializable(element);
        return IsUserSerializable(t);
    }

    static bool IsSerializableClass(Type t)
    {
        return !t.IsValueType && !t.IsAbstract && !t.IsArray && !typeof(Object).IsAssignableFrom(t) && IsUserSerializable(t);
    }

    static object Create(Type t)
    {
        return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true)
            : RuntimeHelpers.GetUninitializedObject(t);
    }

    // What the serializer makes of a null field: an empty array, list or [Serializable] object.
    static object NewEmpty(Type t)
    {
        if (t.IsArray)
            return Array.CreateInstance(t.GetElementType(), 0);
        return IsList(t) || IsSerializableClass(t) ? Create(t) : null;
    }

    internal static void FillEmpty(object obj, int depth)
    {
        if (depth > 7)
            return;
        foreach (FieldInfo f in SerializedFields(obj.GetType()))
        {
            if (f.FieldType.IsValueType)
                continue;
            object value = f.GetValue(obj);
            if (value is null && (value = NewEmpty(f.FieldType)) is not null)
                f.SetValue(obj, value);
            if (value is not null && IsSerializableClass(value.GetType()))
                FillEmpty(value, depth + 1);
        }
    }

    // A deep copy of a serialized value; references to objects of the cloned hierarchy go to their clones.
    static object Copy(object value, Type declared, Dictionary<Object, Object> map, int depth)
    {
        if (value is null)
            return depth < 10 ? NewEmpty(declared) : null;
        if (value is Object o)
            return map != null && map.TryGetValue(o, out Object clone) ? clone : o;
        Type t = value.GetType();
        if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Assembly == typeof(Object).Assembly))
            return value;
        if (depth > 10)
            return t.IsValueType ? value : null;
        if (value is Array array)
        {
            Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++)
                copy.SetValue(Copy(array.GetValue(i), t.GetElementType(), map, depth + 1), i);
            return copy;
        }
        if (IsList(t))
        {
            IList copy = (IList)Activator.CreateInstance(t);
            foreach (object item in (IList)value)
                copy.Add(Copy(item, t.GetGenericArguments()[0], map, depth + 1));
            return copy;
        }
        // A value of a subclass keeps its runtime type and fields in this copy. Unity's serializer
        // instead copies a field without [SerializeReference] as the field's declared type.
        object result = Create(t);
        CopyFields(value, result, map, depth + 1);
        return result;
    }

    static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
    {
        foreach (FieldInfo f in SerializedFields(from.GetType()))
            f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
    }

    internal static Object Instantiate(Object original, Transform parent, (Vector3 position, Quaternion rotation)? placement)
    {
        if (original is null || original.m_Destroyed)
            throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject sourceRoot = original as GameObject ?? (original as Component)?.m_GameObject;
        if (sourceRoot is null)
        {
            Object asset = (Object)Create(original.GetType());
            CopyFields(original, asset, null, 0);
            asset.m_Name = original.m_Name + "(Clone)";
            return asset;
        }
        Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        GameObject root = CloneTree(sourceRoot, map);
        root.m_Name = sourceRoot.m_Name + "(Clone)";
        foreach (KeyValuePair<Object, Object> pair in map)
            if (pair.Key is Component component && component is not Transform)
                CopyFields(component, pair.Value, map, 0);
        Transform source = sourceRoot.m_Transform, target = root.m_Transform;
        if (placement.HasValue)
            (target.m_LocalPosition, target.m_LocalRotation) = placement.Value;
        else if (parent is null)
            (target.m_LocalPosition, target.m_LocalRotation, target.m_LocalScale) = (source.position, source.rotation, source.lossyScale);
        if (parent is not null)
            target.SetParent(parent, placement.HasValue);
        // Awake and OnEnable once every field is copied, if the clone is active in the hierarchy.
        if (root.activeInHierarchy)
            Host.Activate(root);
        return map[original];
    }

    static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
    {
        GameObject go = new GameObject(source.m_Name) { m_ActiveSelf = source.m_ActiveSelf, tag = source.tag, layer = source.layer };
        Transform from = source.m_Transform, to = go.m_Transform;
        (to.m_LocalPosition, to.m_LocalRotation, to.m_LocalScale) = (from.m_LocalPosition, from.m_LocalRotation, from.m_LocalScale);
        map[source] = go;
        map[from] = to;
        foreach (Component component in source.m_Components)
            if (component is not Transform)
                map[component] = Host.CreateComponent(go, component.GetType());
        foreach (Transform child in from.m_Children)
        {
            Transform childClone = CloneTree(child.m_GameObject, map).m_Transform;
            childClone.m_Parent = to;
            to.m_Children.Add(childClone);
        }
        return go;
    }
}
