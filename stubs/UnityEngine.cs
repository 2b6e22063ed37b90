// Stand-in for the Unity engine, which can't be had here: the members that src/ and the example call,
// enough for the scripts to run in a console. No renderer, sound device or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class HeaderAttribute(string header) : Attribute
{
    public readonly string header = header;
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent(Type requiredComponent) : Attribute
{
    public readonly Type requiredComponent = requiredComponent;
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Color
{
    public static Color green;
}

public struct Ray(Vector3 origin, Vector3 direction)
{
    public Vector3 origin = origin, direction = direction.normalized;
}

public struct RaycastHit { }

public enum ForceMode { Impulse }

public enum CursorLockMode { None, Locked }

public enum KeyCode { W, A, S, D, Space, LeftShift, C, G, E }

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
}

public static class Time
{
    public static float deltaTime, realtimeSinceStartup;
}

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    public static void DrawRay(Vector3 start, Vector3 dir) { }
}

// The host says which keys are held and how far the mouse moves each frame.
public static class Input
{
    public static HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLastFrame = new HashSet<KeyCode>();
    public static Vector2 mouse;
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldLastFrame.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldLastFrame.Contains(key);
    static float Axis(KeyCode negative, KeyCode positive) => (held.Contains(positive) ? 1 : 0) - (held.Contains(negative) ? 1 : 0);
    /// <summary>
    /// Keyboard axes jump straight to -1, 0 or 1 here; Unity's default Horizontal and Vertical axes
    /// ramp toward those values over several frames.
    /// </summary>
    public static float GetAxis(string axisName) => axisName switch
    {
        "Horizontal" => Axis(KeyCode.A, KeyCode.D),
        "Vertical" => Axis(KeyCode.S, KeyCode.W),
        "Mouse X" => mouse.x,
        "Mouse Y" => mouse.y,
        _ => throw new ArgumentException(axisName)
    };
}

public class WaitForSecondsRealtime(float time)
{
    public float waitTime = time;
}

public class Object
{
    internal bool destroyed;
    /// <summary>
    /// Destroy flags the object at once, so it tests false in the same frame; Unity keeps it until
    /// the end of the frame.
    /// </summary>
    public static void Destroy(Object obj) => obj.destroyed = true;
    public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed && !(exists is Component c && c.gameObject.destroyed);
}

public class GameObject : Object
{
    public string name, tag = "Untagged";
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }
    internal bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T GetComponentInParent<T>() where T : Component => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();
    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ?? Engine.objects
        .Where(o => o.transform.parent == transform).Select(o => o.transform.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, localEulerAngles;

    // World values are set on root transforms only.
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.TransformDirection(localPosition);
        set => localPosition = value;
    }
    public Vector3 forward => TransformDirection(Vector3.forward);
    public Vector3 up => TransformDirection(Vector3.up);
    public Vector3 eulerAngles
    {
        get => Euler(forward);
        set => localEulerAngles = value;
    }

    // Pitch about X, then yaw about Y (no roll), as Unity: yaw turns +Z to +X, pitch turns it down.
    static Vector3 Rotate(Vector3 euler, Vector3 v)
    {
        float p = euler.x * MathF.PI / 180, y = euler.y * MathF.PI / 180;
        v = new Vector3(v.x, v.y * MathF.Cos(p) - v.z * MathF.Sin(p), v.y * MathF.Sin(p) + v.z * MathF.Cos(p));
        return new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, v.z * MathF.Cos(y) - v.x * MathF.Sin(y));
    }

    // The angles, in 0..360, that turn +Z toward this direction.
    static Vector3 Euler(Vector3 d)
    {
        float pitch = MathF.Asin(Mathf.Clamp(-d.y, -1, 1)) * 180 / MathF.PI, yaw = MathF.Atan2(d.x, d.z) * 180 / MathF.PI;
        return new Vector3((pitch + 360) % 360, (yaw + 360) % 360, 0);
    }

    public Vector3 TransformDirection(Vector3 direction)
    {
        Vector3 v = Rotate(localEulerAngles, direction);
        return parent == null ? v : parent.TransformDirection(v);
    }

    public void LookAt(Vector3 worldPosition) => eulerAngles = Euler((worldPosition - position).normalized);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal float resumeAt;

    internal void Resume()
    {
        if (!routine.MoveNext())
        {
            Engine.coroutines.Remove(this);
        }
        // Every yield other than WaitForSecondsRealtime, null included, sets resumeAt to now, so a
        // coroutine started in Update resumes again in that frame's coroutine pass; Unity resumes
        // after a null yield on the next frame.
        resumeAt = Time.realtimeSinceStartup + (routine.Current is WaitForSecondsRealtime wait ? wait.waitTime : 0);
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine coroutine = new Coroutine { owner = this, routine = routine };
        Engine.coroutines.Add(coroutine);
        coroutine.Resume();
        return coroutine;
    }

    internal void Send(string message, params object[] args)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

public class Camera : Behaviour
{
    public float fieldOfView = 60;
    public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
}

public class Animator : Behaviour
{
    readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) => parameters[name] = value;
    /// <summary>
    /// Parameters need no declaring here, and a trigger stays true until SetBool clears it. Unity
    /// ignores, with a warning, a parameter its controller lacks, and resets a trigger once a
    /// transition uses it.
    /// </summary>
    public void SetTrigger(string name) => parameters[name] = true;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name);
}

public class AudioSource : Behaviour
{
    // There is no sound device: playing prints the name of the sound's object.
    public void Play() => Console.WriteLine("sound: " + gameObject.name);
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    // Mass 1: an impulse adds the force to the velocity.
    public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
}

public abstract class Collider : Component
{
    public bool isTrigger;
    internal abstract Vector3 extents { get; }
    internal Vector3 min => transform.position - extents;
    internal Vector3 max => transform.position + extents;
    /// <summary>
    /// Every collider is tested as an axis-aligned box of its extents, without rotation, unlike
    /// Unity's true sphere and capsule shapes.
    /// </summary>
    internal bool Overlaps(Collider o) => min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
}

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
    internal override Vector3 extents => size * 0.5f;
}

public class SphereCollider : Collider
{
    public float radius = 0.5f;
    internal override Vector3 extents => new Vector3(radius, radius, radius);
}

public class CapsuleCollider : Collider
{
    public float height = 2, radius = 0.5f;
    internal override Vector3 extents => new Vector3(radius, height / 2, radius);
}

public static class Physics
{
    internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        foreach (Collider c in Engine.Active<Collider>())
        {
            // Slabs: inside from the last entry to the first exit; NaN grazes a side.
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            Slab(ray.origin.x, ray.direction.x, c.min.x, c.max.x, ref enter, ref exit);
            Slab(ray.origin.y, ray.direction.y, c.min.y, c.max.y, ref enter, ref exit);
            Slab(ray.origin.z, ray.direction.z, c.min.z, c.max.z, ref enter, ref exit);
            if (enter >= 0 && enter <= exit && enter <= maxDistance)
            {
                return true;
            }
        }
        return false;
    }

    static void Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
    {
        float a = (min - origin) / direction, b = (max - origin) / direction;
        enter = Math.Max(enter, Math.Min(a, b));
        exit = Math.Min(exit, Math.Max(a, b));
    }

    internal static void Step(float deltaTime)
    {
        List<Collider> colliders = Engine.Active<Collider>();
        foreach (Rigidbody body in Engine.Active<Rigidbody>())
        {
            Collider own = body.GetComponent<Collider>();
            body.velocity.y -= 9.81f * deltaTime;
            body.transform.position += body.velocity * deltaTime;
            foreach (Collider solid in colliders.Where(c => own != null && !c.isTrigger && c.gameObject != own.gameObject && own.Overlaps(c)))
            {
                // A solid always lifts the body onto its top face, whatever side it came in from;
                // Unity separates along the shortest way out.
                own.transform.position += new Vector3(0, solid.max.y - own.min.y, 0);
                body.velocity.y = Math.Max(body.velocity.y, 0);
            }
        }
        HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
        foreach (Collider trigger in colliders.Where(c => c.isTrigger))
        {
            // Overlaps raise trigger messages with or without a Rigidbody, whereas Unity sends
            // them only when at least one of the two objects has one.
            foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject && c.Overlaps(trigger)))
            {
                now.Add((trigger, other));
                Send(touching.Contains((trigger, other)) ? "OnTriggerStay" : "OnTriggerEnter", trigger, other);
            }
        }
        foreach ((Collider trigger, Collider other) in touching.Except(now))
        {
            Send("OnTriggerExit", trigger, other);
        }
        touching = now;
    }

    static void Send(string message, Collider a, Collider b)
    {
        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send(message, b));
        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send(message, a));
    }
}

// The frame loop, which the host calls once a frame.
public static class Engine
{
    public static List<GameObject> objects = new List<GameObject>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    static float physicsTime;

    internal static List<T> Active<T>() => objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.realtimeSinceStartup += deltaTime;
        // Unity's default fixed step: a frame may have no physics step.
        for (; physicsTime + 0.02f <= Time.realtimeSinceStartup; physicsTime += 0.02f)
        {
            Physics.Step(0.02f);
        }
        foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => b.enabled && !b.started))
        {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
        {
            if (behaviour.enabled && behaviour.started)
            {
                behaviour.Send("Update");
            }
        }
        foreach (Coroutine coroutine in coroutines.Where(c => c.owner && c.resumeAt <= Time.realtimeSinceStartup).ToList())
        {
            coroutine.Resume();
        }
        objects.RemoveAll(o => o.destroyed);
        coroutines.RemoveAll(c => !c.owner);
        Input.heldLastFrame = new HashSet<KeyCode>(Input.held);
    }

    // Empties the scene, as loading one does.
    public static void Clear()
    {
        objects.Clear();
        coroutines.Clear();
        Physics.touching.Clear();
        Time.realtimeSinceStartup = physicsTime = 0;
        Input.heldLastFrame.Clear();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
