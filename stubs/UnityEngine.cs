// Stand-in for the Unity engine, which can't be had here: only the members that src/, the example
// and the tests call, doing the plain work those callers need. EngineHost plays the player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything in a scene; a destroyed object compares equal to null, as in the engine.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj, float t = 0)
        {
            EngineHost.due.Add((obj, Time.timeSinceLevelLoad + t));
        }

        /// <summary>
        /// An active clone that joins the scene, with copies of the original's components.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The clone here is always active; in Unity a clone keeps the active state of the
            // object copied, so an inactive prefab gives inactive clones.
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.tag = original.tag;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                // A shallow copy: a list or other reference field is shared with the copied
                // component, whereas Unity's Instantiate gives the clone its own copy of
                // serialized data such as a List field.
                Component copy = (Component)((Object)component).MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour script)
                {
                    script.started = false;
                }
                clone.components.Add(copy);
            }
            return clone;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        /// <summary>
        /// Joins the scene that is loaded now.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineHost.Objects.Add(this);
        }

        public void SetActive(bool value)
        {
            // Only sets the flag; Unity also calls OnEnable or OnDisable on the object's scripts.
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable is called here; Unity calls them at once when a script is added
            // to an active object.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Calls the method of that name on each of this object's components that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                received |= EngineHost.Call(component, methodName);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in EngineHost.Objects)
            {
                if (g.activeSelf && g.name == name)
                {
                    return g;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            foreach (GameObject g in EngineHost.Objects)
            {
                if (g.activeSelf && g.tag == tag)
                {
                    return g;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Mass 1: a force adds to the velocity, and the host moves the body by it each frame.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            // The force becomes a velocity change at once and nothing adds gravity; Unity's
            // default force mode scales the force by the time step and mass, and a Rigidbody uses
            // gravity by default.
            velocity = velocity + force;
        }
    }

    public class Animator : Component
    {
        // Made on first use, so that clones made by Instantiate do not share the prefab's table.
        Dictionary<string, bool> bools;

        public void SetBool(string name, bool value)
        {
            (bools ??= new Dictionary<string, bool>())[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools != null && bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class AudioSource : Component
    {
    }

    public class AudioClip : Object
    {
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

        public static Vector3 left => new Vector3(-1, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// No device here: a vibration is only logged.
    /// </summary>
    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("Vibrate");
        }
    }

    /// <summary>
    /// Integers kept in a file beside the program, so they last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] parts = line.Split('=');
                            values[parts[0]] = int.Parse(parts[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Kept in memory until Save; Unity also writes prefs to disk when the application
            // quits, while here an unsaved value is lost when the program ends.
            Values[key] = value;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            EngineHost.pendingLevel = index;
        }
    }

    /// <summary>
    /// The engine's player loop, for the host program and the tests: one scene builder per scene
    /// index, and one frame at a time.
    /// </summary>
    public static class EngineHost
    {
        public static readonly Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> due = new List<(Object, float)>();
        internal static int pendingLevel = -1;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        const BindingFlags anyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Calls a method by name, public or not, as the engine calls Start and Update; false when
        /// the component has none.
        /// </summary>
        internal static bool Call(Component component, string methodName, params object[] args)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, anyInstance);
            method?.Invoke(component, args.Length == 0 ? null : args);
            return method != null;
        }

        public static void PlayFrame(float seconds)
        {
            if (pendingLevel >= 0)
            {
                LoadPending();
            }
            Time.deltaTime = seconds * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;

            // Start once before the first Update, also on objects that a Start creates.
            List<MonoBehaviour> toStart;
            while ((toStart = Scripts(false)).Count > 0)
            {
                foreach (MonoBehaviour script in toStart)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Scripts(true))
            {
                if (script.gameObject.activeSelf && !script.destroyed)
                {
                    Call(script, "Update");
                }
            }
            // Here bodies move and triggers fire after every Update of the frame; in Unity the
            // physics step, with its OnTriggerEnter calls, runs before Update.
            Move();
            Trigger();
            foreach ((Object obj, float at) in due.ToArray())
            {
                if (at <= Time.timeSinceLevelLoad)
                {
                    due.Remove((obj, at));
                    Remove(obj);
                }
            }
        }

        static void LoadPending()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            if (!SceneBuilders.ContainsKey(level))
            {
                Debug.LogError("Level " + level + " has no scene to load");
                return;
            }
            foreach (GameObject g in Objects.ToArray())
            {
                Remove(g);
            }
            due.Clear();
            touching.Clear();
            Application.loadedLevel = level;
            Time.timeSinceLevelLoad = 0;
            Debug.Log("Loaded level " + level);
            SceneBuilders[level]();
        }

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                Objects.Remove(g);
                foreach (Component component in g.components)
                {
                    component.destroyed = true;
                }
            }
        }

        // Scripts of active objects that have had Start (started) or still wait for it.
        static List<MonoBehaviour> Scripts(bool started)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject g in Objects.ToArray())
            {
                foreach (Component component in g.components)
                {
                    if (g.activeSelf && component is MonoBehaviour script && script.started == started)
                    {
                        scripts.Add(script);
                    }
                }
            }
            return scripts;
        }

        // Agents walk toward their destination at their speed; bodies move by their velocity.
        static void Move()
        {
            foreach (GameObject g in Objects)
            {
                if (!g.activeSelf)
                {
                    continue;
                }
                AI.NavMeshAgent agent = g.GetComponent<AI.NavMeshAgent>();
                if (agent != null && agent.destination.HasValue && !agent.stopped)
                {
                    // The agent goes straight at full speed with no acceleration and stops exactly
                    // on the destination; Unity's agent follows a NavMesh path, accelerates and
                    // halts at its stopping distance.
                    Vector3 way = agent.destination.Value - g.transform.position;
                    float step = agent.speed * Time.deltaTime;
                    g.transform.position = way.magnitude <= step
                        ? agent.destination.Value
                        : g.transform.position + way * (step / way.magnitude);
                }
                Rigidbody body = g.GetComponent<Rigidbody>();
                if (body != null)
                {
                    g.transform.position = g.transform.position + body.velocity * Time.deltaTime;
                }
            }
        }

        // OnTriggerEnter on the scripts of both objects when two sphere colliders begin to overlap.
        static void Trigger()
        {
            List<SphereCollider> colliders = new List<SphereCollider>();
            foreach (GameObject g in Objects)
            {
                SphereCollider collider = g.GetComponent<SphereCollider>();
                if (g.activeSelf && collider != null)
                {
                    colliders.Add(collider);
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i];
                    SphereCollider b = colliders[j];
                    // Any two overlapping spheres fire here; Unity calls OnTriggerEnter only when
                    // one collider is a trigger and a Rigidbody is involved.
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        foreach (Component script in a.gameObject.components.ToArray())
                        {
                            Call(script, "OnTriggerEnter", b);
                        }
                        foreach (Component script in b.gameObject.components.ToArray())
                        {
                            Call(script, "OnTriggerEnter", a);
                        }
                    }
                }
            }
            touching = now;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// No NavMesh here: the agent walks straight toward its destination while not stopped.
    /// </summary>
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        internal Vector3? destination;
        internal bool stopped;

        public void SetDestination(Vector3 target)
        {
            destination = target;
        }

        public void Stop()
        {
            stopped = true;
        }

        public void Resume()
        {
            stopped = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
