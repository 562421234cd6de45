// Stand-in for the Unity engine that runs the game's scripts: objects and their scripts, the frame
// loop, time, input, scenes and the small services the scripts call. Engine is the host's side:
// the start gives it the build list and runs the frames. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The build list: each scene's name and what builds its objects.</summary>
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<GameObject> doomed = new List<GameObject>();
        static List<Action> later = new List<Action>();
        internal static int frame, level, loading = -1;
        internal static double now;

        /// <summary>The loaded objects, inactive ones too; prefabs are not among them.</summary>
        public static IEnumerable<GameObject> Scene => objects.Where(o => o.inScene);

        /// <summary>Starts the game afresh, as on a new launch, with scene 0.</summary>
        public static void Start()
        {
            objects.Clear(); routines.Clear(); doomed.Clear(); later.Clear();
            frame = 0; now = 0; Time.timeScale = 1;
            Input.Clear(); PlayerPrefs.DeleteAll(); Advertisement.Reset(); Random.InitState(0);
            loading = 0;
            EndOfFrame();
        }

        /// <summary>Keeps the object out of the scene, to be instantiated.</summary>
        public static void Prefab(GameObject original) { original.prefab = true; }

        internal static void Later(Action call) { later.Add(call); }

        internal static List<T> Live<T>() => objects.Where(o => o.inScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Frame(float deltaTime)
        {
            frame++;
            // This is the exact scaled step of this frame, unlike Unity's smoothDeltaTime, which
            // is a smoothed average of recent frame times.
            Time.smoothDeltaTime = deltaTime * Time.timeScale;
            now += Time.smoothDeltaTime;
            var calls = later.ToList();
            later.Clear();
            calls.ForEach(call => call());
            if (Time.smoothDeltaTime > 0) Physics2D.Step(Time.smoothDeltaTime);
            foreach (var b in Live<MonoBehaviour>())
                if (b.awoken && !b.started && b.gameObject.activeInHierarchy) { b.started = true; b.Send("Start"); }
            foreach (var b in Live<MonoBehaviour>())
                if (b.started && b.gameObject.activeInHierarchy) b.Send("Update");
            foreach (var c in routines.ToList())
                if (!c.done && c.frame < frame && now >= c.due - 1e-6 && c.owner.gameObject.activeInHierarchy) c.Resume();
            routines.RemoveAll(c => c.done || c.owner.gameObject.destroyed);
            foreach (var a in Live<Animator>()) a.Advance(Time.smoothDeltaTime);
            Input.Clear();
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            foreach (var go in doomed.ToList()) go.Remove();
            doomed.Clear();
            if (loading < 0 || loading >= scenes.Count) return;
            level = loading;
            loading = -1;
            foreach (var go in objects.ToList()) if (go.transform.parent == null && !go.kept) go.Remove();
            Console.WriteLine("scene " + level + " " + scenes[level].name);
            scenes[level].build();
            foreach (var go in objects.ToList()) if (go.transform.parent == null) go.Wake();
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

        /// <summary>Copies the object with its children and scripts; references into the original point into the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            foreach (var pair in copies.Where(p => p.Key is Component))
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = field.GetValue(pair.Key);
                    // Only public instance fields are copied. Private fields marked SerializeField
                    // stay at their defaults, unlike Unity, which copies them on Instantiate.
                    field.SetValue(pair.Value, value is Object o && copies.TryGetValue(o, out var mapped) ? mapped : value);
                }
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Wake();
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            copy.transform.SetParent(parent);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
            {
                var made = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(made);
                copies[c] = made;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj is GameObject go) Engine.doomed.Add(go); }

        public static void DontDestroyOnLoad(Object target) { if (target is GameObject go) go.kept = true; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, prefab, kept, destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
        internal bool inScene => !destroyed && !root.prefab;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unlike Unity, this never sends OnEnable or OnDisable; showing an object only sends Awake
        /// to scripts not yet woken.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Wake();
        }

        /// <summary>Awake waits until the scene is built, the copy is made or the object is shown.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value = null)
        {
            if (!Send(methodName, value)) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Send(string methodName, object value = null)
        {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) received |= b.Send(methodName, value);
            return received;
        }

        internal void Wake()
        {
            if (!inScene || !activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                b.Send("Awake");
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Wake();
        }

        internal void Remove()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (var child in transform.children.ToList()) child.gameObject.Remove();
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>Keeps the world position and turn, as Unity's does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position, worldEuler = eulerAngles;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            eulerAngles = worldEuler;
        }

        /// <summary>
        /// Only the turn about y is inherited from parents. Parent x and z turns are ignored,
        /// unlike Unity, which composes full rotations.
        /// </summary>
        float yaw => localEulerAngles.y + (parent == null ? 0 : parent.yaw);

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
            return new Vector3(v.x * cos + v.z * sin, v.y, v.z * cos - v.x * sin);
        }

        public Vector3 position
        {
            // Parent scale is ignored here, unlike Unity, where a parent's localScale also scales
            // its children's positions.
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.yaw);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.yaw);
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(localEulerAngles.x, (yaw % 360 + 360) % 360, localEulerAngles.z);
            set => localEulerAngles = new Vector3(value.x, value.y - (parent == null ? 0 : parent.yaw), value.z);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(eulerAngles);
            set => eulerAngles = value.eulerAngles;
        }

        public Vector3 TransformDirection(Vector3 direction) => Turn(direction, yaw);

        public Vector3 right => TransformDirection(Vector3.right);

        /// <summary>Moves in the object's own axes.</summary>
        public void Translate(Vector3 translation) { position += TransformDirection(translation); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message by name on the most derived class that declares it, private ones included.</summary>
        internal bool Send(string methodName, object value = null)
        {
            if (!methods.TryGetValue((GetType(), methodName), out var method))
            {
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == methodName);
                methods[(GetType(), methodName)] = method;
            }
            if (method == null) return false;
            try
            {
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            return true;
        }

        public void Invoke(string methodName, float time) { StartCoroutine(Later(methodName, time)).invoke = true; }

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }

        public void CancelInvoke()
        {
            foreach (var c in Engine.routines) if (c.owner == this && c.invoke) c.done = true;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { routine.done = true; }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double due;
        internal int frame;
        internal bool done, invoke;

        /// <summary>Runs to the next yield; a WaitForSeconds counts in scaled game time.</summary>
        internal void Resume()
        {
            frame = Engine.frame;
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                done = true;
                Debug.Log(e);
            }
            due = Engine.now + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>The frame's scaled step: 0 while paused.</summary>
        public static float smoothDeltaTime;
    }

    public enum KeyCode { Space, Escape, UpArrow, DownArrow, RightArrow, LeftArrow }

    /// <summary>A key is down or up only in the frame after the host pressed or released it.</summary>
    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>
        /// Key names here are KeyCode member names, in any case, such as "UpArrow". Unity's names,
        /// such as "up" or "space", are different: "up" matches no key here, while "space" still
        /// parses.
        /// </summary>
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);

        public static void Press(KeyCode key) { down.Add(key); }

        public static void Release(KeyCode key) { up.Add(key); }

        internal static void Clear() { down.Clear(); up.Clear(); }
    }

    /// <summary>A load happens at the end of the frame.</summary>
    public static class Application
    {
        public static int loadedLevel => Engine.level;

        /// <summary>
        /// A name not in the build list gives -1, so nothing loads and nothing is logged, unlike
        /// Unity, which reports an error.
        /// </summary>
        public static void LoadLevel(string name) { Engine.loading = Engine.scenes.FindIndex(s => s.name == name); }
    }

    public class Camera : Component
    {
        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) { ints[key] = value; }

        public static void DeleteAll() { ints.Clear(); }
    }

    /// <summary>Text assets from the Resources folder beside the build.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only .txt files under Resources load, as text assets, unlike Unity, which loads any
            // asset type from Resources.
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.loading = sceneBuildIndex; }
    }
}
