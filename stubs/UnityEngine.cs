// Stand-in for the Unity engine, which is not rebuilt: the members that src/ calls, with the
// engine's lifecycle (Awake, Start, coroutines, OnDestroy); MonoBehaviour.RunFrame() is a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace UnityEngine;

public class Object {
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    bool _destroyed;

    public static implicit operator bool(Object o) => o != null && !o._destroyed;

    // Copies the GameObject and its components, references between them pointing at the copies.
    public static T Instantiate<T>(T original) where T : Component {
        // Child GameObjects are not copied, unlike Unity's Instantiate, which copies the whole
        // hierarchy.
        var from = original.gameObject;
        var go = new GameObject();
        var copies = new Dictionary<object, object> { { from, go }, { from.transform, go.transform } };
        foreach (var c in from.components) go.components.Add((Component)(copies[c] = c.MemberwiseClone()));
        foreach (var c in go.components) {
            for (var t = c.GetType(); t != null; t = t.BaseType) {
                foreach (var f in t.GetFields(Members)) {
                    if (f.GetValue(c) is object v && copies.TryGetValue(v, out var copy)) f.SetValue(c, copy);
                }
            }
        }
        go.components.ForEach(MonoBehaviour.Wake);
        return (T)copies[original];
    }

    /// <summary>
    /// Unlike Unity, which destroys at the end of the frame, this marks the object and calls
    /// OnDestroy at once. Destroying a GameObject detaches it from its parent but leaves its child
    /// GameObjects live, where Unity destroys them too.
    /// </summary>
    public static void Destroy(Object obj) {
        if (!obj) return;
        obj._destroyed = true;
        if (obj is GameObject go) {
            GameObject.live.Remove(go);
            go.transform.parent = null;
            go.components.ForEach(Destroy);
        } else {
            obj.Call("OnDestroy");
        }
    }

    public static T FindObjectOfType<T>() where T : Object => GameObject.live.SelectMany(g => g.components).OfType<T>().FirstOrDefault();

    internal object Call(string message) {
        for (var t = GetType(); t != null; t = t.BaseType) {
            var m = t.GetMethod(message, Members, Type.EmptyTypes);
            if (m != null) return m.Invoke(this, null);
        }
        return null;
    }
}

public class GameObject : Object {
    internal static readonly List<GameObject> live = new();
    internal readonly List<Component> components = new();
    public readonly Transform transform;
    public bool activeSelf = true;

    public GameObject() {
        transform = new Transform { gameObject = this };
        live.Add(this);
    }

    /// <summary>
    /// This only sets a flag. Unlike Unity, an inactive object still gets Start and coroutine steps
    /// in RunFrame, and FindObjectOfType still finds it.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        components.Add(c);
        MonoBehaviour.Wake(c);
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component {
    static readonly List<MonoBehaviour> _starting = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine)> _routines = new();

    internal static void Wake(Component c) {
        if (c is MonoBehaviour m) {
            m.Call("Awake");
            _starting.Add(m);
        }
    }

    public void StartCoroutine(IEnumerator routine) {
        if (routine.MoveNext()) _routines.Add((this, routine));
    }

    // A frame: Start of new components, then a step of each coroutine that was live before it.
    // True while a coroutine or a Start is left.
    public static bool RunFrame() {
        var routines = _routines.ToArray();
        var starting = _starting.ToArray();
        _starting.Clear();
        foreach (var m in starting) {
            if (m && m.Call("Start") is IEnumerator routine) m.StartCoroutine(routine);
        }
        foreach (var r in routines) {
            if (!r.owner || !r.routine.MoveNext()) _routines.Remove(r);
        }
        return _routines.Count + _starting.Count > 0;
    }
}

public class Transform : Component {
    Transform _parent;
    public readonly List<Transform> children = new();
    public Vector3 localPosition;

    public Transform parent {
        get => _parent;
        set {
            _parent?.children.Remove(this);
            (_parent = value)?.children.Add(this);
        }
    }
}

public class Camera : Component {
    public float orthographicSize = 5, aspect = 1;
}

public class PropertyAttribute : Attribute {}

public class Shader : Object {
    /// <summary>
    /// The name is ignored and a new Shader always comes back, where Unity gives null for an
    /// unknown shader.
    /// </summary>
    public static Shader Find(string name) => new Shader();
}

public record struct Rect(float x, float y, float width, float height);
public record struct Vector2(float x, float y);
public struct Vector3 {
    public static readonly Vector3 zero;
}

public enum LogType { Error, Assert, Warning }
public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

public static class Application {
    public static Action<string, string, LogType> logMessageReceived;
    public static string persistentDataPath = Path.GetTempPath();
    public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    // The scene asked for last; scenes are not loaded here.
    public static string loadedLevelName;

    public static void LoadLevel(string name) => loadedLevelName = name;
}

public static class Debug {
    public static void LogError(object message) => Log(message, LogType.Error);
    public static void LogWarning(object message) => Log(message, LogType.Warning);
    static void Log(object message, LogType type) => Application.logMessageReceived?.Invoke(message.ToString(), Environment.StackTrace, type);
}

public static class PlayerPrefs {
    static readonly Dictionary<string, int> keys = new();

    public static void SetInt(string key, int value) => keys[key] = value;
    public static int GetInt(string key) => keys.GetValueOrDefault(key);
    public static void Save() => File.WriteAllText(Application.persistentDataPath + "/PlayerPrefs.json", JsonMapper.ToJson(keys));
}

public class TextAsset : Object {
    public string text;
}

public static class Resources {
    public static T Load<T>(string path) where T : Object {
        var file = $"Assets/Resources/{path}.json";
        return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } as T : null;
    }
}
