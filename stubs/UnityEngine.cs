// A plain stand-in of the Unity engine, not Unity: the members that src/ calls, plus Host, the host's
// side. It draws nothing; its physics is gravity, velocity and circle triggers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public static readonly Vector2 up = new(0f, 1f);
    public float x = x;
    public float y = y;

    public static Vector2 operator *(Vector2 vector, float number) => new(vector.x * number, vector.y * number);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x;
    public float y = y;
    public float z = z;
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Color(float r, float g, float b)
{
    public float r = r;
    public float g = g;
    public float b = b;
}

public enum KeyCode
{
    Space
}

public class Object
{
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Host.Create(original.name + "(Clone)");
        copy.tag = original.tag;
        copy.transform.position = position;
        foreach (Component component in original.components)
        {
            // A shallow copy: a field naming another of the original's components or objects still
            // points there, where Unity remaps such references into the copy; rotation is ignored.
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static void Destroy(GameObject obj, float t = 0f) => Host.destroys.Add((obj, Time.time + t));

    public static T FindObjectOfType<T>() where T : Component => Host.Components().OfType<T>().FirstOrDefault();
}

public class GameObject(string name) : Object
{
    public string name = name;
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform = new();
    public List<Component> components = new();

    public static GameObject Find(string name) => Host.objects.Find(obj => obj.activeSelf && obj.name == name);

    /// <summary>
    /// An undefined tag gives null here, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindWithTag(string tag) => Host.objects.Find(obj => obj.activeSelf && obj.tag == tag);

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Only sets the flag: no OnEnable or OnDisable is sent, and children stay found and updated,
    /// unlike Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public override string ToString() => name;
}

public class Transform
{
    public Vector3 position;
    public Transform parent;
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() where T : Component
    {
        // Looks only one level down and ignores whether the child is active; Unity searches all
        // active descendants.
        GameObject child = Host.objects.Find(obj => obj.transform.parent == transform && obj.GetComponent<T>() != null);
        return GetComponent<T>() ?? child?.GetComponent<T>();
    }

    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class MonoBehaviour : Component
{
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add((this, methodName, Time.time + time, repeatRate));

    public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(invoke => invoke.behaviour == this && invoke.method == methodName);
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1f;
    public float gravityScale = 1f;

    // One push in the Force mode: velocity += force / mass * the fixed step.
    public void AddForce(Vector2 force)
    {
        velocity.x += force.x / mass * Host.step;
        velocity.y += force.y / mass * Host.step;
    }
}

// A circle; every collider is treated as a trigger.
public class Collider2D : Component
{
    public float radius = 0.5f;
}

public class ParticleSystem : Component
{
    private Color color;

    public MainModule main => new(this);

    public struct MainModule(ParticleSystem system)
    {
        public Color startColor
        {
            get => system.color;
            set => system.color = value;
        }
    }
}

public static class Input
{
    // What the host holds down this frame: Space and the Horizontal axis.
    public static bool space;
    public static float horizontal;

    /// <summary>
    /// True every frame Space is held, for any key; Unity's GetKeyDown is true only on the frame
    /// the key goes down. GetAxisRaw likewise ignores its axis name.
    /// </summary>
    public static bool GetKeyDown(KeyCode key) => space;

    public static float GetAxisRaw(string axisName) => horizontal;
}

public static class Time
{
    public static float deltaTime = Host.step;
    public static float time;
}

public static class Random
{
    private static System.Random random = new();

    /// <summary>
    /// Excludes max, where Unity's float Range includes it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Mathf
{
    public static int CeilToInt(float f) => (int)Math.Ceiling(f);
}

public static class Application
{
    public static bool quitting;

    /// <summary>
    /// Only sets this flag, polled by the caller's loop; Unity's Application.quitting is an event
    /// and Quit closes the player.
    /// </summary>
    public static void Quit() => quitting = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

// The host's side: the registered scenes, the loaded scene's objects and the frame loop. An object
// made with new GameObject stays out of objects: an asset, not updated, found or collided.
public static class Host
{
    public const float step = 0.02f;
    public static Dictionary<string, Action> scenes = new();
    public static string scene;
    public static string loading;
    public static List<GameObject> objects = new();
    public static List<(GameObject obj, float time)> destroys = new();
    public static List<(MonoBehaviour behaviour, string method, float time, float rate)> invokes = new();
    private static HashSet<Component> started = new();
    private static HashSet<(Collider2D, Collider2D)> touching = new();

    public static GameObject Create(string name)
    {
        GameObject obj = new GameObject(name);
        objects.Add(obj);
        return obj;
    }

    public static T Add<T>(GameObject obj) where T : Component, new()
    {
        T component = new T();
        component.gameObject = obj;
        obj.components.Add(component);
        return component;
    }

    public static void Frame()
    {
        Send(Components().FindAll(component => started.Add(component)), "Start");
        Send(Components(), "FixedUpdate");
        Move();
        Send(Components(), "Update");
        for (int i = 0; i < invokes.Count; i++)
        {
            var invoke = invokes[i];
            if (invoke.time <= Time.time && objects.Contains(invoke.behaviour.gameObject))
            {
                invoke.time += invoke.rate;
                invokes[i] = invoke;
                Send([invoke.behaviour], invoke.method);
            }
        }
        foreach (var destroy in destroys.FindAll(due => due.time <= Time.time))
        {
            destroys.Remove(destroy);
            Remove(destroy.obj);
        }
        if (loading != null)
        {
            foreach (GameObject obj in objects.ToArray())
            {
                Remove(obj);
            }
            scene = loading;
            loading = null;
            scenes[scene]();
        }
        Time.time += step;
    }

    internal static List<Component> Components() => objects.Where(obj => obj.activeSelf).SelectMany(obj => obj.components).ToList();

    private static void Move()
    {
        foreach (Rigidbody2D body in Components().OfType<Rigidbody2D>())
        {
            body.velocity.y -= 9.81f * body.gravityScale * step;
            body.transform.position.x += body.velocity.x * step;
            body.transform.position.y += body.velocity.y * step;
        }
        List<Collider2D> colliders = Components().OfType<Collider2D>().ToList();
        HashSet<(Collider2D, Collider2D)> now = new();
        for (int i = 0; i < colliders.Count; i++)
        {
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i];
                Collider2D b = colliders[j];
                float dx = a.transform.position.x - b.transform.position.x;
                float dy = a.transform.position.y - b.transform.position.y;
                float reach = a.radius + b.radius;
                if (dx * dx + dy * dy < reach * reach && now.Add((a, b)) && !touching.Contains((a, b)))
                {
                    Send(a.gameObject.components, "OnTriggerEnter2D", b);
                    Send(b.gameObject.components, "OnTriggerEnter2D", a);
                }
            }
        }
        touching = now;
    }

    private static void Remove(GameObject obj)
    {
        if (objects.Remove(obj))
        {
            Send(obj.components, "OnDestroy");
        }
    }

    private static void Send(List<Component> components, string method, params object[] args)
    {
        foreach (Component component in components)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, args);
        }
    }
}
