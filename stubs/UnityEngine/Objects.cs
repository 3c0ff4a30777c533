// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// coroutine yields, script attributes): only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal string m_Name = "";
    internal bool m_Destroyed;

    public string name
    {
        get => this is Component c && c.m_GameObject is not null ? c.m_GameObject.m_Name : m_Name;
        set
        {
            if (this is Component c && c.m_GameObject is not null)
                c.m_GameObject.m_Name = value;
            else
                m_Name = value;
        }
    }

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.m_Destroyed, bNull = b is null || b.m_Destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object exists) => exists is not null && !exists.m_Destroyed;
    public override bool Equals(object other) => other is Object o ? this == o : other is null && m_Destroyed;
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().FullName + ")";

    internal void ThrowIfDestroyed()
    {
        if (m_Destroyed)
            throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
    }

    // Destroyed at the end of the current frame.
    public static void Destroy(Object obj) => Host.ScheduleDestroy(obj);

    // Root objects only, as in Unity: LoadScene leaves them and their hierarchy.
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
        if (go is not null && go.m_Transform.m_Parent is not null)
            Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        else if (go is not null)
            go.m_DontDestroy = true;
    }

    // Clones the whole hierarchy; without a parent the clone keeps the original's world placement,
    // with one it keeps the original's local placement under that parent.
    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, (position, rotation));
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, null);

    // Active GameObjects, and components (enabled or not) on GameObjects active in the hierarchy.
    public static T[] FindObjectsOfType<T>() where T : Object
    {
        List<T> found = new List<T>();
        if (typeof(T).IsAssignableFrom(typeof(GameObject)))
            foreach (GameObject go in Host.gameObjects)
                if (go is T t && go.activeInHierarchy)
                    found.Add(t);
        foreach (Component c in Host.components)
            if (c is T t && c.m_GameObject.activeInHierarchy)
                found.Add(t);
        return found.ToArray();
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        T[] found = FindObjectsOfType<T>();
        return found.Length > 0 ? found[0] : null;
    }
}

public class MissingReferenceException : Exception
{
    public MissingReferenceException(string message) : base(message)
    {
    }
}

public sealed class GameObject : Object
{
    internal bool m_ActiveSelf = true;
    internal bool m_DontDestroy;
    internal readonly Transform m_Transform = new Transform();
    internal readonly List<Component> m_Components = new List<Component>();
    string m_Tag = "Untagged";

    public GameObject() : this("New Game Object")
    {
    }

    // Active, at the root.
    public GameObject(string name)
    {
        m_Name = name;
        m_Transform.m_GameObject = this;
        m_Components.Add(m_Transform);
        Host.gameObjects.Add(this);
        Host.components.Add(m_Transform);
    }

    public Transform transform
    {
        get
        {
            ThrowIfDestroyed();
            return m_Transform;
        }
    }

    /// <summary>
    /// Any string is accepted as a tag here, and null becomes Untagged. Unity throws when the tag
    /// is not defined in the project.
    /// </summary>
    public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
    /// <summary>
    /// Any int is stored here. Unity only accepts layers in 0..31 and logs an error for other
    /// values.
    /// </summary>
    public int layer { get; set; }
    public bool activeSelf => m_ActiveSelf;

    public bool activeInHierarchy
    {
        get
        {
            for (GameObject go = this; go is not null; go = go.m_Transform.m_Parent?.m_GameObject)
                if (!go.m_ActiveSelf || go.m_Destroyed)
                    return false;
            return true;
        }
    }

    public void SetActive(bool value)
    {
        ThrowIfDestroyed();
        if (m_ActiveSelf == value)
            return;
        bool wasActive = activeInHierarchy;
        m_ActiveSelf = value;
        Host.ActiveChanged(this, wasActive);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // Required components first; on an object active in the hierarchy, Awake and OnEnable run at once.
    public Component AddComponent(Type componentType)
    {
        ThrowIfDestroyed();
        if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
        {
            Debug.LogError("AddComponent: '" + componentType + "' can't be added to " + m_Name);
            return null;
        }
        foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                if (required != null && GetComponent(required) == null)
                    AddComponent(required);
        Component component = Host.CreateComponent(this, componentType);
        Cloner.FillEmpty(component, 0);
        if (component is MonoBehaviour behaviour && activeInHierarchy)
            Host.AwakeAndEnable(behaviour);
        return component;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in m_Components)
            if (c is T t)
                return t;
        return default;
    }

    public Component GetComponent(Type type) => m_Components.Find(type.IsInstanceOfType);
    public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

    // The object itself is always searched, its descendants only when active unless includeInactive.
    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        List<T> found = new List<T>();
        Collect(this, found, includeInactive, true);
        return found.Count > 0 ? found[0] : default;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        List<T> found = new List<T>();
        Collect(this, found, includeInactive, false);
        return found.ToArray();
    }

    static bool Collect<T>(GameObject go, List<T> found, bool includeInactive, bool firstOnly)
    {
        foreach (Component c in go.m_Components)
            if (c is T t)
            {
                found.Add(t);
                if (firstOnly)
                    return true;
            }
        foreach (Transform child in go.m_Transform.m_Children)
            if ((includeInactive || child.m_GameObject.activeInHierarchy) && Collect(child.m_GameObject, found, includeInactive, firstOnly))
                return true;
        return false;
    }

    /// <summary>
    /// Every ancestor is searched here whatever its active state. Unity by default skips components
    /// on inactive GameObjects.
    /// </summary>
    public T GetComponentInParent<T>()
    {
        for (Transform t = m_Transform; t is not null; t = t.m_Parent)
        {
            T found = t.m_GameObject.GetComponent<T>();
            if (found != null)
                return found;
        }
        return default;
    }
}

public class Component : Object
{
    internal GameObject m_GameObject;

    public GameObject gameObject
    {
        get
        {
            ThrowIfDestroyed();
            return m_GameObject;
        }
    }

    public Transform transform => gameObject?.m_Transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;

    public bool enabled
    {
        get => m_Enabled;
        set
        {
            if (m_Enabled == value)
                return;
            m_Enabled = value;
            if (this is MonoBehaviour behaviour)
                Host.EnabledChanged(behaviour);
        }
    }

    public bool isActiveAndEnabled => m_Enabled && m_GameObject is not null && m_GameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool m_Awoken, m_Started, m_OnEnableCalled;

    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

    // Calls the named method, private ones too, after that much game time unless the object is gone.
    public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
}

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float m_Seconds;

    public WaitForSeconds(float seconds) => m_Seconds = seconds;
}

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_Owner;
    internal IEnumerator m_Routine;
    internal bool m_Done;
    internal Coroutine m_WaitingFor;
    internal int m_ResumeFrame;
    internal float m_ResumeTime;

    internal Coroutine()
    {
    }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : Attribute
{
    public readonly string header;

    public HeaderAttribute(string header) => this.header = header;
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute
{
    public readonly float min;
    public readonly float max;

    public RangeAttribute(float min, float max) => (this.min, this.max) = (min, max);
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;

    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    public RequireComponent(Type requiredComponent, Type requiredComponent2) => (m_Type0, m_Type1) = (requiredComponent, requiredComponent2);

    public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
    {
        (m_Type0, m_Type1, m_Type2) = (requiredComponent, requiredComponent2, requiredComponent3);
    }
}
