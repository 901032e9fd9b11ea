// A plain stand-in of the Unity engine, not Unity itself: only the members that src/ calls, so that
// the game builds and runs here, plus Host, the host's side (scenes, input and the frame loop) for
// the example and the tests. It draws nothing; its physics is gravity, velocity and circle triggers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public static readonly Vector2 up = new Vector2(0f, 1f);
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 vector, float number)
        {
            return new Vector2(vector.x * number, vector.y * number);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    public enum KeyCode
    {
        None,
        Space
    }

    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.transform.position = position;
            foreach (Component component in original.components)
            {
                Component field = (Component)component.MemberwiseClone();
                field.gameObject = copy;
                copy.components.Add(field);
            }
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(GameObject obj, float t)
        {
            Host.destroys.Add((obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (Component component in Host.Components())
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform = new Transform();
        public List<Component> components = new List<Component>();

        internal GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject obj in Host.objects)
            {
                if (obj.activeSelf && obj.name == name)
                {
                    return obj;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject obj in Host.objects)
            {
                if (obj.activeSelf && obj.tag == tag)
                {
                    return obj;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Transform parent;
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (GameObject child in Host.objects)
            {
                if (found == null && child.transform.parent == transform)
                {
                    found = child.GetComponent<T>();
                }
            }
            return found;
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add((this, methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke(string methodName)
        {
            Host.invokes.RemoveAll(invoke => invoke.behaviour == this && invoke.method == methodName);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;

        /// <summary>
        /// One push in the Force mode: the velocity changes by force / mass over one fixed step.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            velocity.x += force.x / mass * Host.step;
            velocity.y += force.y / mass * Host.step;
        }
    }

    /// <summary>
    /// A circle; every collider is treated as a trigger.
    /// </summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class ParticleSystem : Component
    {
        private Color color;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public struct MainModule
        {
            private ParticleSystem system;

            public MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get { return system.color; }
                set { system.color = value; }
            }
        }
    }

    public static class Input
    {
        // What the host holds down this frame.
        public static bool space;
        public static float horizontal;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == KeyCode.Space && space;
        }

        public static float GetAxisRaw(string axisName)
        {
            return axisName == "Horizontal" ? horizontal : 0f;
        }
    }

    public static class Time
    {
        public static float deltaTime = Host.step;
        public static float time;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }
    }

    public static class Application
    {
        public static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The host's side of the engine: the registered scenes, the loaded scene's objects and the frame
    /// loop. Objects taken out of objects are assets: not updated, not found, not collided.
    /// </summary>
    public static class Host
    {
        public const float step = 0.02f;
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static string loading;
        public static List<GameObject> objects = new List<GameObject>();
        public static List<(GameObject obj, float time)> destroys = new List<(GameObject obj, float time)>();
        public static List<(MonoBehaviour behaviour, string method, float time, float rate)> invokes = new List<(MonoBehaviour behaviour, string method, float time, float rate)>();
        private static HashSet<Component> started = new HashSet<Component>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static GameObject Create(string name)
        {
            return new GameObject(name);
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
            foreach (Component component in Components())
            {
                if (started.Add(component))
                {
                    Send(component, "Start");
                }
            }
            foreach (Component component in Components())
            {
                Send(component, "FixedUpdate");
            }
            Move();
            foreach (Component component in Components())
            {
                Send(component, "Update");
            }
            for (int i = 0; i < invokes.Count; i++)
            {
                var invoke = invokes[i];
                if (invoke.time <= Time.time && objects.Contains(invoke.behaviour.gameObject))
                {
                    invokes[i] = (invoke.behaviour, invoke.method, invoke.time + invoke.rate, invoke.rate);
                    Send(invoke.behaviour, invoke.method);
                }
            }
            List<(GameObject obj, float time)> due = destroys.FindAll(destroy => destroy.time <= Time.time);
            destroys.RemoveAll(destroy => destroy.time <= Time.time);
            foreach (var destroy in due)
            {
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

        internal static List<Component> Components()
        {
            List<Component> components = new List<Component>();
            foreach (GameObject obj in objects)
            {
                if (obj.activeSelf)
                {
                    components.AddRange(obj.components);
                }
            }
            return components;
        }

        private static void Move()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (Component component in Components())
            {
                Rigidbody2D body = component as Rigidbody2D;
                if (body != null)
                {
                    body.velocity.y -= 9.81f * body.gravityScale * step;
                    Vector3 position = body.transform.position;
                    body.transform.position = new Vector3(position.x + body.velocity.x * step, position.y + body.velocity.y * step, position.z);
                }
                if (component is Collider2D)
                {
                    colliders.Add((Collider2D)component);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    float dx = a.transform.position.x - b.transform.position.x;
                    float dy = a.transform.position.y - b.transform.position.y;
                    if (dx * dx + dy * dy < (a.radius + b.radius) * (a.radius + b.radius) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
            }
            touching = now;
        }

        private static void Remove(GameObject obj)
        {
            if (objects.Remove(obj))
            {
                SendAll(obj, "OnDestroy");
            }
        }

        private static void SendAll(GameObject obj, string method, params object[] args)
        {
            foreach (Component component in obj.components.ToArray())
            {
                Send(component, method, args);
            }
        }

        private static void Send(Component component, string method, params object[] args)
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                info.Invoke(component, args);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Canvas : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.loading = sceneName;
        }
    }
}
