// Stand-in for the Unity engine: objects, components, the lifecycle, coroutines and a frame loop,
// only as far as the game's code calls them. EngineHost plays the engine's host; Unity has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>Applied at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj) { EngineHost.pendingDestroy.Add(obj); }
        internal virtual void DestroyNow() { destroyed = true; }
        /// <summary>
        /// This does nothing in this stub, unlike Unity, which keeps the object alive when a new
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// Clones the whole GameObject with its components and children. Fields of the clones that
        /// refer into the original hierarchy, arrays included, are pointed at the clones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = root.CloneTree(map);
            copy.name = root.name + "(Clone)";
            foreach (var component in map.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(component);
                        if (value is Object o && map.ContainsKey(o))
                            field.SetValue(component, map[o]);
                        else if (value is Object[] array)
                        {
                            var mapped = (Object[])array.Clone();
                            for (int i = 0; i < mapped.Length; i++)
                                if (mapped[i] is Object item && map.ContainsKey(item))
                                    mapped[i] = map[item];
                            field.SetValue(component, mapped);
                        }
                    }
            if (copy.activeInHierarchy)
                copy.Enable();
            return (T)map[original];
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>A Transform subclass such as RectTransform takes the place of the plain Transform.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            if (component is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
                behaviour.Enable();
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Deactivating calls no OnDisable in this stub, unlike Unity, which calls OnDisable on the
        /// object's enabled behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
                Enable();
        }

        internal void Enable()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Enable();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf)
                    child.gameObject.Enable();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            EngineHost.objects.Add(copy);
            copy.components = new List<Component>();
            foreach (var component in components)
            {
                var clone = component.CloneFor(copy);
                map[component] = clone;
                copy.components.Add(clone);
            }
            copy.transform = (Transform)map[transform];
            foreach (Transform child in transform)
                child.gameObject.CloneTree(map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>
        /// Destroying calls no OnDisable or OnDestroy in this stub, unlike Unity, which calls both
        /// on the behaviours being destroyed.
        /// </summary>
        internal override void DestroyNow()
        {
            foreach (Transform child in transform)
                child.gameObject.DestroyNow();
            foreach (var component in components)
                component.destroyed = true;
            transform.parent = null;
            EngineHost.objects.Remove(this);
            base.DestroyNow();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component CloneFor(GameObject owner)
        {
            var clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }

        internal override void DestroyNow()
        {
            gameObject.components.Remove(this);
            base.DestroyNow();
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // The setter is internal here, unlike Unity, where parent can be set publicly.
            internal set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // World position here is the sum of the local positions up the chain, ignoring parent
            // scale and rotation, unlike Unity, which applies each parent's full transform.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>Keeps the world position, as Unity's default does.</summary>
        public void SetParent(Transform newParent)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            parent = newParent;
            position = world;
            if (!was && gameObject.activeInHierarchy)
                gameObject.Enable();
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal override Component CloneFor(GameObject owner)
        {
            var clone = (Transform)base.CloneFor(owner);
            clone.parentTransform = null;
            clone.children = new List<Transform>();
            return clone;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        /// <summary>
        /// Here rect is sizeDelta with its origin at zero, unlike Unity, where rect also depends on
        /// the anchors and the pivot.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    /// <summary>Lifecycle methods are found by name, private or public, as Unity does.</summary>
    public class MonoBehaviour : Component
    {
        bool awoken, started;

        void Call(string method)
        {
            var found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (found != null)
                found.Invoke(this, null);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        internal void Tick()
        {
            if (!started)
            {
                started = true;
                Call("Start");
            }
            Call("Update");
        }

        internal override Component CloneFor(GameObject owner)
        {
            var clone = (MonoBehaviour)base.CloneFor(owner);
            clone.awoken = clone.started = false;
            return clone;
        }

        /// <summary>Runs to the first yield at once, then on later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { host = this, routine = routine };
            coroutine.Step();
            if (!coroutine.done)
                EngineHost.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour host;
        internal IEnumerator routine;
        internal bool done;
        float wait;
        Coroutine waitFor;

        internal void Step()
        {
            waitFor = null;
            wait = 0;
            if (!routine.MoveNext())
                done = true;
            else if (routine.Current is WaitForSeconds seconds)
                wait = seconds.seconds;
            else
                waitFor = routine.Current as Coroutine;
        }

        internal bool Tick(float deltaTime)
        {
            // A coroutine ends here only when its host is destroyed, unlike Unity, which also
            // stops a behaviour's coroutines when its GameObject is deactivated.
            if (host == null)
                done = true;
            else if ((waitFor == null || waitFor.done) && (wait -= deltaTime) <= 0)
                Step();
            return done;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Stand-in only: the part of Unity's host that runs frames, takes keys and records what leaves the game.</summary>
    public static class EngineHost
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Action> nextFrame = new List<Action>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        internal static List<string> urls = new List<string>();
        internal static bool quit;

        public static bool HasQuit { get { return quit; } }
        public static IList<string> OpenedURLs { get { return urls; } }

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        /// <summary>Start and Update of active behaviours, coroutines, tweens, then pending Destroys.</summary>
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds;
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();
            var later = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var action in later)
                action();
            foreach (var gameObject in objects.ToArray())
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                    if (gameObject.activeInHierarchy && !behaviour.destroyed)
                        behaviour.Tick();
            foreach (var coroutine in coroutines.ToArray())
                if (coroutine.Tick(seconds))
                    coroutines.Remove(coroutine);
            LeanTween.Update(seconds);
            foreach (var obj in pendingDestroy.ToArray())
                obj.DestroyNow();
            pendingDestroy.Clear();
            keysDown.Clear();
        }

        /// <summary>Destroys every object and forgets all engine state, for tests.</summary>
        public static void Reset()
        {
            foreach (var gameObject in objects.ToArray())
                gameObject.DestroyNow();
            coroutines.Clear();
            pendingDestroy.Clear();
            nextFrame.Clear();
            keysPressed.Clear();
            urls.Clear();
            quit = false;
            LeanTween.tweens.Clear();
        }
    }

    public static class Time { public static float deltaTime; }
    public enum KeyCode { Escape }
    public static class Input { public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); } }
    public enum SystemLanguage { English, French, Spanish }
    /// <summary>
    /// This stub prints to standard output, unlike Unity, which writes to its console and player
    /// log.
    /// </summary>
    public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

    /// <summary>There is no OS to hand these to, so the host records them.</summary>
    public static class Application
    {
        public static void Quit() { EngineHost.quit = true; }
        public static void OpenURL(string url) { EngineHost.urls.Add(url); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class RectOffset { public int top, bottom; }

    public class SpriteRenderer : Component { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Here isPlaying becomes true even with no clip and stays true, unlike Unity, where it
        /// stays false without a clip and turns false when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored here, unlike Unity, which cuts the sprite from the rect
        /// and centres it on the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public class TextAsset : Object { public string text { get; internal set; } }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.* beside the running program; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any file with a matching name is read as a TextAsset in this stub, unlike Unity,
            // which loads built assets of type T from the project's Resources folders.
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }
}

namespace UnityEngine.iOS
{
    internal static class Marker { }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    public class Text : Component { public string text; }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize, spacing;
        public RectOffset padding = new RectOffset();
    }
}
