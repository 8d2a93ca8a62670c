// Stand-in for the Unity engine, which no package registry serves: just the types and members that
// src/, example/ and tests/ call. Nothing is drawn; sprites and clips are blank named placeholders.
// Engine, Input.axes and Input.keyDown are the host's side: the build settings, frames and keyboard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class ExecuteInEditMode : Attribute { }
public enum Space { World }
public enum KeyCode { Quote = 39 }

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public float sqrMagnitude => x * x + y * y;
    public float magnitude => MathF.Sqrt(sqrMagnitude);
    // Too short to normalize gives zero.
    public void Normalize() => this = magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : default;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public static class Random
{
    public static int Range(int minInclusive, int maxExclusive) => System.Random.Shared.Next(minInclusive, maxExclusive);
    public static float Range(float minInclusive, float maxInclusive) =>
        minInclusive + (maxInclusive - minInclusive) * System.Random.Shared.Next(0x1000001) / 0x1000000;
}

// One physics step a frame.
public static class Time
{
    /// <summary>
    /// Fixed at 0.02 s in this stub whatever time the frame really took, unlike Unity, where
    /// deltaTime is the measured length of the last frame.
    /// </summary>
    public const float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine(message);
}

public static class Input
{
    // An axis is held until the host changes it; a key is down for one frame.
    public static readonly Dictionary<string, float> axes = new();
    public static KeyCode? keyDown;
    /// <summary>
    /// An axis the host never set reads as 0 in this stub, while Unity throws for an axis not set
    /// up in its input settings.
    /// </summary>
    public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetKeyDown(KeyCode key) => keyDown == key;
}

public static class Application
{
    public static int targetFrameRate = -1;
    public static event Action quitting;
    /// <summary>
    /// This stub only raises quitting and the program keeps running, unlike a Unity player, which
    /// exits.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public class Object
{
    public string name;

    // Copies each component with its field values; a reference to a part of the original points
    // at the copy's own part.
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        var copy = new GameObject(original.name + "(Clone)");
        var parts = new Dictionary<object, object> { [original] = copy };
        foreach (var part in original.components)
            parts[part] = part is Transform ? copy.transform : copy.AddComponent(part.GetType());
        foreach (var (part, own) in parts)
            for (var type = part.GetType(); type != typeof(Object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsInitOnly)
                    {
                        var value = field.GetValue(part);
                        field.SetValue(own, value != null && parts.TryGetValue(value, out var mapped) ? mapped : value);
                    }
        // The copy only takes the parent's world position and is not made its child, unlike Unity,
        // where it joins the parent's hierarchy.
        copy.transform.position = parent.position;
        return copy;
    }

    /// <summary>
    /// The object leaves the scene at once, and a component passed here is not removed. Unity
    /// destroys either kind, and only after the current frame's updates.
    /// </summary>
    public static void Destroy(Object obj) => Engine.scene.Remove(obj as GameObject);

    public static T FindObjectOfType<T>() where T : Object =>
        Engine.scene.SelectMany(gameObject => gameObject.components).OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    internal readonly List<Component> components = new();

    // Made in the active scene; one made before a scene loads is left out of it, as a prefab is.
    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool CompareTag(string tag) => this.tag == tag;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
}

public class Transform : Component
{
    public Vector3 position;
    public void Translate(Vector3 translation, Space relativeTo) => position += translation;
}

public class Rigidbody2D : Component
{
    public Vector2 position => transform.position;
    /// <summary>
    /// The body moves here at once, while in Unity it moves during the next physics step.
    /// </summary>
    public void MovePosition(Vector2 position) => transform.position = position;
}

public class Collider2D : Component { }

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new(1, 1);
}

public class Animator : Component
{
    readonly Dictionary<string, object> parameters = new();
    public void SetFloat(string name, float value) => parameters[name] = value;
    public void SetBool(string name, bool value) => parameters[name] = value;
    public float GetFloat(string name) => parameters.GetValueOrDefault(name) as float? ?? 0;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name) as bool? ?? false;
}

public class SpriteRenderer : Component
{
    public bool enabled = true;
    public Sprite sprite;
}

public class Sprite : Object { }
public class AudioClip : Object { }

// The speaker's stand-in.
public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine($"{gameObject.name} plays {clip.name}");
}

// The host's side: the build settings, a scene builder a build index, and the frames.
public static class Engine
{
    public static readonly List<Action> buildSettings = new();
    internal static readonly List<GameObject> scene = new();
    internal static int activeScene;
    internal static int? pendingScene;
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    public static void Load(int buildIndex)
    {
        scene.Clear();
        touching.Clear();
        pendingScene = null;
        activeScene = buildIndex;
        buildSettings[buildIndex]();
    }

    // Start, FixedUpdate, trigger messages, Update; then the scene that LoadScene asked for.
    public static void Frame()
    {
        while (Behaviours().FirstOrDefault(behaviour => !behaviour.started) is { } starting)
        {
            starting.started = true;
            Send(starting, "Start");
        }
        foreach (var behaviour in Behaviours()) Send(behaviour, "FixedUpdate");
        var boxes = scene.SelectMany(gameObject => gameObject.components).OfType<BoxCollider2D>().ToList();
        var overlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count; j++)
                if (boxes[i].gameObject != boxes[j].gameObject && Overlap(boxes[i], boxes[j]))
                    overlapping.Add((boxes[i], boxes[j]));
        foreach (var pair in overlapping) Trigger(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
        foreach (var pair in touching.Except(overlapping)) Trigger(pair, "OnTriggerExit2D");
        touching = overlapping;
        foreach (var behaviour in Behaviours()) Send(behaviour, "Update");
        Input.keyDown = null;
        if (pendingScene is int next) Load(next);
    }

    static List<MonoBehaviour> Behaviours() => scene.SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToList();

    static bool Overlap(BoxCollider2D a, BoxCollider2D b) =>
        MathF.Abs(a.transform.position.x - b.transform.position.x) < (a.size.x + b.size.x) / 2
        && MathF.Abs(a.transform.position.y - b.transform.position.y) < (a.size.y + b.size.y) / 2;

    static void Trigger((BoxCollider2D a, BoxCollider2D b) pair, string message)
    {
        foreach (var behaviour in pair.a.gameObject.components.OfType<MonoBehaviour>()) Send(behaviour, message, pair.b);
        foreach (var behaviour in pair.b.gameObject.components.OfType<MonoBehaviour>()) Send(behaviour, message, pair.a);
    }

    // Messages reach private methods too.
    static void Send(MonoBehaviour behaviour, string message, params object[] arguments) =>
        behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, arguments);
}
