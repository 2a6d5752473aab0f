// Stand-in for the Unity engine (UnityEngine and UnityEngine.SceneManagement), which can't run here.
// A plain frame loop with game objects, components, messages called by name, Invoke, coroutines,
// PlayerPrefs in memory, scene loads and box physics: only what the game's scripts, the example
// and the tests use. Positions are world positions and a rotation is only a facing.
// Engine is the host's side: it registers the scenes, loads one and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public static class Engine
    {
        /// <summary>
        /// Builds each scene by its build index; the host fills it in.
        /// </summary>
        public static Action[] scenes;
        internal static List<GameObject> roots = new List<GameObject>();
        static List<(float due, int frame, Action run)> timers = new List<(float, int, Action)>();
        internal static HashSet<Object> doomed = new HashSet<Object>();
        internal static int frame, scene, nextScene = -1;
        internal static bool building;

        /// <summary>
        /// Destroys everything and starts the clock again, as a new run of the game.
        /// </summary>
        public static void Reset()
        {
            foreach (var g in roots.ToList())
            {
                Kill(g);
            }
            timers.Clear();
            doomed.Clear();
            Physics.touching.Clear();
            nextScene = -1;
            Time.time = 0;
            Time.timeScale = 1f;
        }

        /// <summary>
        /// Builds the scene at once, then wakes its active objects.
        /// </summary>
        public static void Load(int index)
        {
            var before = roots.ToList();
            scene = index;
            building = true;
            scenes[index]();
            building = false;
            foreach (var g in roots.Except(before).ToList())
            {
                g.Wake();
            }
        }

        /// <summary>
        /// Lets that many seconds pass, 30 frames a second.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 30); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.timeScale / 30f;
            Time.time += Time.deltaTime;
            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var m in scripts.Where(m => !m.started && m.isActiveAndEnabled))
            {
                m.started = true;
                Send(m, "Start");
            }
            foreach (var m in scripts.Where(m => m.started && m.isActiveAndEnabled))
            {
                Send(m, "Update");
            }
            foreach (var t in timers.Where(t => t.frame < frame && t.due <= Time.time).ToList())
            {
                timers.Remove(t);
                t.run();
            }
            // Physics and its enter messages come after Update and the timers here; Unity steps
            // physics and sends OnTriggerEnter and OnCollisionEnter before Update in each frame.
            Physics.Step();
            foreach (var o in doomed.ToList())
            {
                Kill(o);
            }
            doomed.Clear();
            if (nextScene >= 0)
            {
                int index = nextScene;
                nextScene = -1;
                foreach (var g in roots.Where(g => !g.kept).ToList())
                {
                    Kill(g);
                }
                Load(index);
            }
        }

        internal static void After(float seconds, Action run)
        {
            timers.Add((Time.time + seconds, frame, run));
        }

        /// <summary>
        /// Every object, active or not, parents before their children.
        /// </summary>
        public static IEnumerable<GameObject> All()
        {
            return roots.ToList().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        }

        /// <summary>
        /// Calls a message by name, private ones too. An exception is printed and the frame goes on.
        /// </summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            var m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(c.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var c in g.transform.children.ToList())
                {
                    Kill(c.gameObject);
                }
                foreach (var c in g.components)
                {
                    c.destroyed = true;
                }
                if (g.transform.parent == null)
                {
                    roots.Remove(g);
                }
                else
                {
                    g.transform.parent.children.Remove(g.transform);
                }
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (t <= 0f)
            {
                Engine.doomed.Add(obj);
            }
            else
            {
                Engine.After(t, () => Engine.doomed.Add(obj));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // For a child, the root above it is kept; Unity keeps only root objects, and for a
            // child it logs a warning and keeps nothing.
            var t = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.kept = true;
        }

        /// <summary>
        /// Copies a GameObject with its children and components as a new root object.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, and passing a component throws
            // InvalidCastException; Unity copies the component's whole object and returns the
            // copy's component.
            var copy = Copy((GameObject)(Object)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!Engine.building)
            {
                copy.Wake();
            }
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name + (parent == null ? "(Clone)" : "")) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                // Fields that point at objects inside the copied tree still point at the originals
                // here; Unity points them at the copies.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour m)
                {
                    m.awake = m.started = false;
                    m.routines = new List<MonoBehaviour.Routine>();
                }
                copy.components.Add(k);
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// The enabled components of that type on active objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>())
                .Where(c => !(c is Behaviour b) || b.enabled).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool none = (object)a == null || a.destroyed, other = (object)b == null || b.destroyed;
            return none || other ? none && other : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Object other && this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        internal bool kept;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Turning an object off sends no OnDisable here, though Unity does.
            if (!was && activeInHierarchy && !Engine.building)
            {
                Wake();
            }
        }

        /// <summary>
        /// Awake the first time, and OnEnable each time, that the object and its children become active.
        /// </summary>
        internal void Wake()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
            {
                if (!m.awake)
                {
                    m.awake = true;
                    Engine.Send(m, "Awake");
                }
                if (m.enabled)
                {
                    Engine.Send(m, "OnEnable");
                }
            }
            foreach (var c in transform.children.ToList())
            {
                c.gameObject.Wake();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // A component added to an object that is already active gets no Awake or OnEnable here
            // until the object wakes again, though Start still runs next frame; Unity calls Awake
            // and OnEnable inside AddComponent.
            var c = new T { gameObject = this, name = name };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.All().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Moving a parent leaves its children where they are here; in Unity, children follow their
        /// parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        Transform up;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return up; }
            set
            {
                if (up != null)
                {
                    up.children.Remove(this);
                }
                else
                {
                    Engine.roots.Remove(gameObject);
                }
                up = value;
                if (up != null)
                {
                    up.children.Add(this);
                }
                else
                {
                    Engine.roots.Add(gameObject);
                }
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Vector3 forward => rotation.facing.magnitude == 0 ? new Vector3(0, 0, 1) : rotation.facing;

        public void LookAt(Vector3 worldPosition)
        {
            var facing = (worldPosition - position).normalized;
            if (facing.magnitude > 0)
            {
                rotation = new Quaternion { facing = facing };
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Routine
        {
            public string name;
            public IEnumerator steps;
            public bool stopped;
        }

        internal bool awake, started;
        internal List<Routine> routines = new List<Routine>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Calls the method on a later frame, once that much game time has passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.After(time, () =>
            {
                if (this != null)
                {
                    Engine.Send(this, methodName);
                }
            });
        }

        /// <summary>
        /// Runs the method up to its first yield at once. As in Unity, a value must meet the one
        /// parameter that the method takes, else the call fails with a parameter count error.
        /// </summary>
        public void StartCoroutine(string methodName, object value = null)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m.GetParameters().Length != (value == null ? 0 : 1))
            {
                Console.WriteLine(GetType().Name + "." + methodName + ": parameter count mismatch");
                return;
            }
            var r = new Routine { name = methodName, steps = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }) };
            routines.Add(r);
            Step(r);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var r in routines.Where(r => r.name == methodName).ToList())
            {
                r.stopped = true;
                routines.Remove(r);
            }
        }

        void Step(Routine r)
        {
            if (r.stopped || this == null)
            {
                return;
            }
            bool more = false;
            try
            {
                more = r.steps.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(GetType().Name + "." + r.name + ": " + e);
            }
            if (!more || r.stopped)
            {
                routines.Remove(r);
                return;
            }
            Engine.After(r.steps.Current is WaitForSeconds w ? w.seconds : 0f, () => Step(r));
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        /// <summary>
        /// The frame's step times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints, held in memory for the run; Unity saves PlayerPrefs so they outlast the
        /// process.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static bool HasKey(string key)
        {
            return ints.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public static class Application
    {
        public static int loadedLevel => Engine.scene;

        public static void LoadLevel(int index)
        {
            SceneManagement.SceneManager.LoadScene(index);
        }

        public static void OpenURL(string url)
        {
            // Only prints; Unity opens the URL in the system's browser.
            Console.WriteLine("Open URL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static float Max(float a, float b)
        {
            return Math.Max(a, b);
        }

        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return $"({x:0.00}, {y:0.00})";
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Any index other than 0 or 1 gives z; Unity throws IndexOutOfRangeException for an index
        /// outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : this;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var way = target - current;
            return way.magnitude <= maxDistanceDelta ? target : current + way.normalized * maxDistanceDelta;
        }

        public override string ToString()
        {
            return $"({x:0.0}, {y:0.0}, {z:0.0})";
        }
    }

    /// <summary>
    /// Only a facing: identity faces along z, LookAt sets another.
    /// </summary>
    public struct Quaternion
    {
        internal Vector3 facing;
        public static Quaternion identity => new Quaternion();
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A box of that size centred on its object.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        internal Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes()
        {
            return Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
        }

        /// <summary>
        /// Moves falling bodies that rest on no solid box, then tells both objects of each pair of
        /// boxes that starts to overlap.
        /// </summary>
        internal static void Step()
        {
            var resting = touching.Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger).SelectMany(p => new[] { p.Item1.gameObject, p.Item2.gameObject }).ToList();
            foreach (var r in Object.FindObjectsOfType<Rigidbody>())
            {
                if (r.constraints == RigidbodyConstraints.FreezeAll || resting.Contains(r.gameObject))
                {
                    r.velocity = new Vector3();
                }
                else if (r.useGravity)
                {
                    // Only gravity moves a body here, so with useGravity off a body stays still;
                    // in Unity it keeps moving at its velocity.
                    r.velocity.y -= 9.81f * Time.deltaTime;
                    r.transform.position += r.velocity * Time.deltaTime;
                }
            }
            var boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTriggerEnter", b);
                        Tell(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Tell(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        Tell(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            touching = now;
        }

        static void Tell(Component c, string message, object other)
        {
            foreach (var m in c.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(m, message, other);
            }
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            for (int k = 0; k < 3; k++)
            {
                // Boxes stay aligned with the world axes whatever the object's rotation, unlike
                // Unity's BoxCollider, which turns with its Transform.
                if (Math.Abs(a.transform.position[k] - b.transform.position[k]) > (a.size[k] + b.size[k]) / 2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The nearest box that is not a trigger along the ray.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            // Triggers are always skipped here; by default, Unity's Raycast hits triggers too.
            foreach (var box in Boxes().Where(b => !b.isTrigger))
            {
                float near = 0f, far = float.MaxValue;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    float low = box.transform.position[k] - box.size[k] / 2 - origin[k];
                    float high = low + box.size[k];
                    if (direction[k] == 0)
                    {
                        far = low <= 0 && high >= 0 ? far : -1f;
                        continue;
                    }
                    float t1 = low / direction[k], t2 = high / direction[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                // A ray that starts inside a box hits it at distance 0 here; Unity doesn't report
                // a collider the ray starts inside.
                if (near <= far && near < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public class Animation : Behaviour
    {
        string playing;

        public bool Play(string animation, PlayMode mode)
        {
            // The mode is ignored, no clip is checked and nothing ends, so IsPlaying stays true
            // until another Play. Unity returns false for a missing clip, and IsPlaying turns
            // false when a clip that doesn't loop finishes.
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }

    public class Material
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[name] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return offsets.TryGetValue(name, out var value) ? value : new Vector2();
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame, every root object not kept by DontDestroyOnLoad is destroyed and
        /// the scene is built.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.nextScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        float fill = 1f;

        /// <summary>
        /// Kept within 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
