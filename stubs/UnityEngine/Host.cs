// Stand-in for Unity's player loop and script life cycle, plus Time, Input, Screen, Debug, PlayerPrefs,
// Resources and Social: only what the game's scripts call. Host itself is NOT a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// Not a Unity API: the stand-in's frame loop, driven by tests and the example in place of the Unity player.
public static class Host
{
    public const float FrameTime = 0.02f;
    const float TimeEpsilon = 1e-4f;

    internal static readonly List<GameObject> gameObjects = new List<GameObject>();
    internal static readonly List<Component> components = new List<Component>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<(MonoBehaviour owner, string method, float time, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
    static readonly List<Object> pendingDestroys = new List<Object>();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

    internal static int frame;
    internal static float time => (float)(frame * (double)FrameTime);

    // One frame: time advances, then Start, FixedUpdate, Update, due coroutines and Invokes, Animator
    // updates, and last the destroys asked for during the frame. Mouse Down/Up flags last this one frame.
    public static void Step()
    {
        frame++;
        try
        {
            foreach (MonoBehaviour b in Behaviours())
                if (IsRunning(b))
                    EnsureStarted(b);
            foreach (MonoBehaviour b in Behaviours())
                if (IsRunning(b) && EnsureStarted(b))
                    Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in Behaviours())
                if (IsRunning(b) && EnsureStarted(b))
                    Send(b, "Update");
            RunCoroutines();
            RunInvokes();
            foreach (Component c in components.ToArray())
                if (c is Animator animator && animator.isActiveAndEnabled)
                    animator.Tick(FrameTime);
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
        }
        finally
        {
            Input.EndFrame();
        }
    }

    // Steps until that much game time has passed.
    public static void Run(float seconds)
    {
        double end = frame * (double)FrameTime + seconds;
        while (frame * (double)FrameTime < end - TimeEpsilon)
            Step();
    }

    // As a scene load: destroys every root object that DontDestroyOnLoad did not mark.
    public static void LoadScene()
    {
        foreach (GameObject go in gameObjects.ToArray())
            if (!go.m_Destroyed && go.m_Transform.m_Parent is null && !go.m_DontDestroy)
                DestroyNow(go);
    }

    // For tests: destroys everything at once, without script messages, and clears all engine state.
    public static void Reset()
    {
        gameObjects.ForEach(go => go.m_Destroyed = true);
        components.ForEach(c => c.m_Destroyed = true);
        gameObjects.Clear();
        components.Clear();
        coroutines.Clear();
        invokes.Clear();
        pendingDestroys.Clear();
        frame = 0;
        Input.Clear();
        PlayerPrefs.DeleteAll();
        RenderSettings.Reset();
        Resources.Clear();
        Screen.width = 800;
        Screen.height = 600;
        Screen.dpi = 96f;
        Physics.gravity = new Vector3(0f, -9.81f, 0f);
        AudioListener.volume = 1f;
        AudioSource.playedClips.Clear();
        AudioSource.playedPositions.Clear();
        Social.showAchievementsUICalls = 0;
    }

    static List<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>().ToList();

    static bool IsRunning(MonoBehaviour b) => !b.m_Destroyed && b.m_OnEnableCalled;

    // Start once, before the first FixedUpdate or Update.
    static bool EnsureStarted(MonoBehaviour b)
    {
        if (!b.m_Started)
        {
            b.m_Started = true;
            if (Send(b, "Start") is IEnumerator routine)
                StartCoroutine(b, routine);
        }
        return IsRunning(b);
    }

    // A script message by name: the most derived declaration, private ones too.
    static MethodInfo FindMessage(Type type, string name)
    {
        if (messages.TryGetValue((type, name), out MethodInfo found))
            return found;
        for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
                    found ??= m;
        return messages[(type, name)] = found;
    }

    // Exceptions thrown by the script reach the caller unwrapped.
    static object Send(MonoBehaviour b, string message)
    {
        return FindMessage(b.GetType(), message)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    internal static Component CreateComponent(GameObject go, Type type)
    {
        Component component = (Component)Activator.CreateInstance(type, true);
        component.m_GameObject = go;
        go.m_Components.Add(component);
        components.Add(component);
        return component;
    }

    // Awake when the object is first active in the hierarchy, enabled or not; then OnEnable if enabled.
    internal static void AwakeAndEnable(MonoBehaviour b)
    {
        if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
            return;
        if (!b.m_Awoken)
        {
            b.m_Awoken = true;
            Send(b, "Awake");
        }
        if (b.enabled && !b.m_OnEnableCalled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
        {
            b.m_OnEnableCalled = true;
            Send(b, "OnEnable");
        }
    }

    static void Disable(MonoBehaviour b)
    {
        if (b.m_OnEnableCalled)
        {
            b.m_OnEnableCalled = false;
            Send(b, "OnDisable");
        }
    }

    internal static void EnabledChanged(MonoBehaviour b)
    {
        if (b.m_Destroyed || !b.m_Awoken || !b.m_GameObject.activeInHierarchy)
            return;
        if (b.enabled)
            AwakeAndEnable(b);
        else
            Disable(b);
    }

    // The behaviours of a hierarchy, parents first; with activeOnly, none under an inactive object.
    static List<MonoBehaviour> Subtree(GameObject root, bool activeOnly)
    {
        List<MonoBehaviour> list = new List<MonoBehaviour>();
        void Walk(GameObject go)
        {
            if (activeOnly && !go.m_ActiveSelf)
                return;
            foreach (Component c in go.m_Components)
                if (c is MonoBehaviour b)
                    list.Add(b);
            foreach (Transform child in go.m_Transform.m_Children)
                Walk(child.m_GameObject);
        }
        Walk(root);
        return list;
    }

    internal static void Activate(GameObject root) => Subtree(root, true).ForEach(AwakeAndEnable);

    internal static void ActiveChanged(GameObject go, bool wasActive)
    {
        bool isActive = go.activeInHierarchy;
        if (!wasActive && isActive)
            Activate(go);
        else if (wasActive && !isActive)
            foreach (MonoBehaviour b in Subtree(go, false))
                if (!b.m_GameObject.activeInHierarchy)
                {
                    Disable(b);
                    StopCoroutines(b);
                }
    }

    internal static void ScheduleDestroy(Object obj)
    {
        if (obj is not null && !obj.m_Destroyed && !pendingDestroys.Contains(obj))
            pendingDestroys.Add(obj);
    }

    // OnDisable and OnDestroy (for what was awake), then the object and its hierarchy are gone.
    static void DestroyNow(Object obj)
    {
        if (obj.m_Destroyed)
            return;
        if (obj is Transform)
            Debug.LogError("Destroying the transform component is not allowed.");
        else if (obj is GameObject go)
        {
            List<MonoBehaviour> behaviours = Subtree(go, false);
            behaviours.ForEach(Disable);
            foreach (MonoBehaviour b in behaviours)
                if (b.m_Awoken && !b.m_Destroyed)
                    Send(b, "OnDestroy");
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            Forget(go);
        }
        else if (obj is Component component)
        {
            if (component is MonoBehaviour b)
            {
                Disable(b);
                if (b.m_Awoken)
                    Send(b, "OnDestroy");
            }
            Forget(component);
        }
        else
            obj.m_Destroyed = true;
    }

    static void Forget(GameObject go)
    {
        go.m_Destroyed = true;
        gameObjects.Remove(go);
        foreach (Component c in go.m_Components.ToArray())
            Forget(c);
        foreach (Transform child in go.m_Transform.m_Children.ToArray())
            Forget(child.m_GameObject);
    }

    static void Forget(Component c)
    {
        c.m_Destroyed = true;
        components.Remove(c);
        if (c is not Transform)
            c.m_GameObject.m_Components.Remove(c);
        if (c is MonoBehaviour b)
        {
            StopCoroutines(b);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, b));
        }
    }

    // Runs at once to the first yield; stops with its object's destruction or deactivation.
    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine == null)
            throw new NullReferenceException("StartCoroutine: routine is null");
        if (!owner.m_GameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            return null;
        }
        Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
        coroutines.Add(c);
        Advance(c);
        return c;
    }

    // null (or anything else) waits a frame, WaitForSeconds game time, a Coroutine or IEnumerator its end.
    static void Advance(Coroutine c)
    {
        bool more;
        try
        {
            more = c.m_Routine.MoveNext();
        }
        catch
        {
            Finish(c);
            throw;
        }
        if (!more)
        {
            Finish(c);
            return;
        }
        object yielded = c.m_Routine.Current;
        c.m_ResumeFrame = frame + 1;
        c.m_ResumeTime = yielded is WaitForSeconds wait ? time + wait.m_Seconds : 0f;
        c.m_WaitingFor = yielded as Coroutine ?? (yielded is IEnumerator nested ? StartCoroutine(c.m_Owner, nested) : null);
        if (c.m_WaitingFor != null && c.m_WaitingFor.m_Done)
            Advance(c);
    }

    static void Finish(Coroutine c)
    {
        c.m_Done = true;
        coroutines.Remove(c);
        foreach (Coroutine waiting in coroutines.ToArray())
            if (waiting.m_WaitingFor == c && !waiting.m_Done)
                Advance(waiting);
    }

    static void StopCoroutines(MonoBehaviour b)
    {
        foreach (Coroutine c in coroutines.ToArray())
            if (ReferenceEquals(c.m_Owner, b))
            {
                c.m_Done = true;
                coroutines.Remove(c);
            }
    }

    static void RunCoroutines()
    {
        foreach (Coroutine c in coroutines.ToArray())
            if (!c.m_Done && c.m_WaitingFor == null && frame >= c.m_ResumeFrame && time >= c.m_ResumeTime - TimeEpsilon)
                Advance(c);
    }

    internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay, frame));

    static void RunInvokes()
    {
        foreach (var call in invokes.ToArray())
        {
            if (call.frame >= frame || time < call.time - TimeEpsilon || !invokes.Remove(call) || call.owner.m_Destroyed)
                continue;
            if (FindMessage(call.owner.GetType(), call.method) == null)
                Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.method + " couldn't be called.");
            else
                Send(call.owner, call.method);
        }
    }
}

public static class Time
{
    public static float time => Host.time;
    public static float deltaTime => Host.FrameTime;
}

public enum KeyCode
{
    None = 0,
    Backspace = 8,
    Tab = 9,
    Return = 13,
    Escape = 27,
    Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273, DownArrow, RightArrow, LeftArrow,
}

public static class Input
{
    static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
    static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

    // The setter is a test/scene hook, not a Unity API.
    public static Vector3 mousePosition { get; set; }

    public static bool GetMouseButton(int button) => held[button];
    public static bool GetMouseButtonDown(int button) => down[button];
    public static bool GetMouseButtonUp(int button) => up[button];
    public static bool GetKey(KeyCode key) => keys.Contains(key);

    // Test/scene hook, not a Unity API: a change shows as Down or Up during the next Step only.
    public static void SetMouseButton(int button, bool pressed)
    {
        if (held[button] == pressed)
            return;
        held[button] = pressed;
        (pressed ? down : up)[button] = true;
    }

    // Test/scene hook, not a Unity API.
    public static void SetKey(KeyCode key, bool pressed)
    {
        if (pressed)
            keys.Add(key);
        else
            keys.Remove(key);
    }

    internal static void EndFrame()
    {
        Array.Clear(down);
        Array.Clear(up);
    }

    internal static void Clear()
    {
        EndFrame();
        Array.Clear(held);
        keys.Clear();
        mousePosition = Vector3.zero;
    }
}

public static class Screen
{
    // The setters are test/scene hooks, not Unity APIs.
    public static int width { get; set; } = 800;
    public static int height { get; set; } = 600;
    public static float dpi { get; set; } = 96f;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message ?? "Null");
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + (message ?? "Null"));
}

// Kept in memory only.
public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
    public static void SetInt(string key, int value) => ints[key] = value;
    public static bool HasKey(string key) => ints.ContainsKey(key);
    public static void DeleteAll() => ints.Clear();
}

public static class Resources
{
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    // What was registered under that path if it is a T, else null.
    public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object asset) ? asset as T : null;

    // Test/scene hook, not a Unity API: puts an asset where Load finds it.
    public static void Register(string path, Object asset) => assets[path] = asset;

    internal static void Clear() => assets.Clear();
}

// The platform's social screens can't be shown here.
public static class Social
{
    // Test hook, not a Unity API: how many times ShowAchievementsUI was called.
    public static int showAchievementsUICalls;

    public static void ShowAchievementsUI() => showAchievementsUICalls++;
}
