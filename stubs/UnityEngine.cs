// Stand-in for the Unity engine: only what the code calls. Player is the engine's own part: the host
// registers scene builders and runs frames. Parts have no parent, so local and world are one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public static T[] FindObjectsOfType<T>() => Player.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    /// <summary>
    /// Any string can be set as a tag here; Unity throws for a tag that is not defined in the
    /// project.
    /// </summary>
    public string name, tag = "Untagged";
    public Transform transform;
    public bool activeSelf { get; private set; } = true;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Player.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        if (component is Transform t) transform = t; else components.Add(component);
        if (!Player.loading) Player.Wake(component);
        return component;
    }

    /// <summary>
    /// The Transform is kept out of the component list, so GetComponent&lt;Transform&gt;() gives
    /// null here, where Unity returns the transform.
    /// </summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        if (activeSelf == value) return;
        if (!Player.loading) Send("OnDisable");
        activeSelf = value;
        if (!Player.loading) Activate();
    }

    internal void Activate()
    {
        foreach (var component in components.ToArray()) Player.Wake(component);
    }

    internal void Send(string message, params object[] args)
    {
        if (activeSelf) foreach (var b in components.OfType<Behaviour>().Where(b => b.enabled).ToArray()) b.Send(message, args);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string name => gameObject.name;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    internal bool awake, started;

    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class MonoBehaviour : Behaviour
{
    readonly List<(IEnumerator routine, float after)> routines = new();

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
    }

    public void StopAllCoroutines() => routines.Clear();

    internal void RunRoutines()
    {
        foreach (var r in routines.ToArray())
            if (Time.time > r.after && routines.Remove(r)) StartCoroutine(r.routine);
    }
}

public class Transform : Component
{
    public Vector3 eulerAngles { get; private set; }
    public Vector3 localPosition;
    public Vector3 position { get => localPosition; set => localPosition = value; }

    // Reported in [0, 360), as Unity does.
    public Vector3 localEulerAngles
    {
        get => eulerAngles;
        set => eulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
    }

    static float Wrap(float angle) => (angle % 360 + 360) % 360;
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
}

public record struct Vector3(float x, float y, float z)
{
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    /// <summary>
    /// A zero vector gives NaN components here; Unity's Normalize returns the zero vector.
    /// </summary>
    public static Vector3 Normalize(Vector3 v) => v * (1 / MathF.Sqrt(Dot(v, v)));
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public record struct Vector2(float x, float y)
{
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
    public static Vector2 operator *(float f, Vector2 a) => a * f;
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
}

public static class Input
{
    public static Vector3 mousePosition;
}

public static class Application
{
    public static string version;
    public static int targetFrameRate = -1;
}

public static class QualitySettings
{
    public static int vSyncCount = 1;
}

public static class Debug
{
    public static void Log(object message, Object context = null) => Console.WriteLine(message);
    public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public enum Space { World }

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// A box of the given size around its transform's position.
public class Collider : Component
{
    public bool isTrigger;
    /// <summary>
    /// Unity's base Collider has no size field; BoxCollider carries one.
    /// </summary>
    public Vector3 size = new(1, 1, 1);
}

public class Rigidbody : Component
{
    public bool detectCollisions = true;
}

public class Material
{
    public string name;
    public Vector2 mainTextureOffset;
    public Material(string name) => this.name = name;
}

public class MeshRenderer : Component
{
    Material[] shared = new Material[0];
    /// <summary>
    /// Gives a copy of the array that holds the same Material objects; Unity's getter hands back
    /// instanced copies of the materials.
    /// </summary>
    public Material[] materials { get => (Material[])shared.Clone(); set => shared = value; }
}

// Looks along +z: the screen point (x, y) is the ray from (x, y) at the camera.
public class Camera : Behaviour
{
    /// <summary>
    /// Gives the first active camera whatever its tag; Unity's main is the first enabled camera
    /// tagged MainCamera.
    /// </summary>
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
    public Ray ScreenPointToRay(Vector3 point) => new(new Vector3(point.x, point.y, transform.position.z), new Vector3(0, 0, 1));
}

public record struct Ray(Vector3 origin, Vector3 direction);

public record struct RaycastHit(Collider collider);

public static class Physics
{
    public static bool Raycast(Ray ray, out RaycastHit hit)
    {
        hit = default;
        float nearest = float.MaxValue;
        foreach (var c in Object.FindObjectsOfType<Collider>())
        {
            float enter = 0, exit = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float low = (c.transform.position[i] - c.size[i] / 2 - ray.origin[i]) / ray.direction[i];
                float high = (c.transform.position[i] + c.size[i] / 2 - ray.origin[i]) / ray.direction[i];
                enter = Math.Max(enter, Math.Min(low, high));
                exit = Math.Min(exit, Math.Max(low, high));
            }
            if (enter <= exit && enter < nearest) { nearest = enter; hit = new(c); }
        }
        return hit.collider != null;
    }
}

public static class Player
{
    public static readonly Dictionary<int, Action> scenes = new();
    public static readonly List<GameObject> objects = new();
    internal static bool loading;
    internal static int scene;
    static HashSet<(Collider, Collider)> touching = new();

    /// <summary>
    /// Loads at once, inside the caller; Unity's LoadScene completes only in the next frame.
    /// </summary>
    internal static void Load(int index)
    {
        foreach (var o in objects)
        {
            o.Send("OnDisable");
            o.Send("OnDestroy");
        }
        objects.Clear();
        touching.Clear();
        scene = index;
        loading = true;
        scenes[index]();
        loading = false;
        foreach (var o in objects.ToArray()) if (o.activeSelf) o.Activate();
    }

    internal static void Wake(Component component)
    {
        if (component is not Behaviour b || !b.gameObject.activeSelf) return;
        if (!b.awake) { b.awake = true; b.Send("Awake"); }
        if (b.enabled) b.Send("OnEnable");
    }

    // One frame: Start, FixedUpdate, triggers, Update, coroutines, LateUpdate.
    public static void Frame()
    {
        // The time step is fixed at 1/targetFrameRate, or 1/60 when that is unset, not measured as
        // in Unity.
        Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
        Time.time += Time.deltaTime;
        foreach (var b in Live().Where(b => !b.started)) { b.started = true; b.Send("Start"); }
        Each("FixedUpdate");
        Triggers();
        Each("Update");
        foreach (var b in Live().OfType<MonoBehaviour>()) b.RunRoutines();
        Each("LateUpdate");
    }

    static Behaviour[] Live() => Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled).ToArray();

    static void Each(string message)
    {
        foreach (var b in Live().Where(b => b.started)) b.Send(message);
    }

    static void Triggers()
    {
        // Pairs count here without either collider having a Rigidbody; Unity sends trigger
        // messages only when one of the two has one.
        var live = Object.FindObjectsOfType<Collider>().Where(c => c.GetComponent<Rigidbody>()?.detectCollisions != false).ToArray();
        var now = new HashSet<(Collider, Collider)>();
        for (int i = 0; i < live.Length; i++)
            for (int j = i + 1; j < live.Length; j++)
                if ((live[i].isTrigger || live[j].isTrigger) && Enumerable.Range(0, 3).All(k =>
                    Math.Abs(live[i].transform.position[k] - live[j].transform.position[k]) * 2 < live[i].size[k] + live[j].size[k]))
                    now.Add((live[i], live[j]));
        foreach (var pair in now) Touch(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
        foreach (var pair in touching.Except(now)) Touch(pair, "OnTriggerExit");
        touching = now;
    }

    static void Touch((Collider a, Collider b) pair, string message)
    {
        pair.a.gameObject.Send(message, pair.b);
        pair.b.gameObject.Send(message, pair.a);
    }
}
