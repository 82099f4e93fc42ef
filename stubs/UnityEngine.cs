// Stand-in for the Unity engine (not Unity): objects, components, the engine's calls and coroutines,
// and the services the game calls, only the members it uses. StandIn.Host plays the engine's frame
// loop and the device. No rendering, no sound, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = true) where T : Object
        {
            // Only a GameObject can be cloned in this stub, and a component passed as the original
            // throws here; Unity clones the component's whole object and returns the matching
            // component. worldPositionStays is ignored, and the clone keeps the original name,
            // where Unity adds "(Clone)".
            var copy = (original as GameObject).Copy(parent);
            if (copy.activeInHierarchy) copy.Wake();
            return copy as T;
        }

        public static void Destroy(Object obj, float t = 0f) => Host.destroys.Add((obj, Time.time + t));

        public static T FindObjectOfType<T>() where T : Object =>
            Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform in this stub; in Unity, new GameObject gets a
            // plain Transform.
            AddComponent<RectTransform>();
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (!value) foreach (var c in Live()) c.Sleep();
            active = value;
            if (value) Wake();
        }

        internal IEnumerable<GameObject> Tree() => transform.children.ToList().SelectMany(c => c.gameObject.Tree()).Prepend(this);
        List<Component> Live() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
        internal void Wake() { foreach (var c in Live()) c.Wake(); }

        internal GameObject Copy(Transform parent)
        {
            var g = new GameObject(name) { active = active };
            g.components.Clear();
            foreach (var c in components) g.components.Add(c.Copy(g));
            g.transform.SetParent(parent);
            foreach (var child in transform.children) child.gameObject.Copy(g.transform);
            return g;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// This returns components on inactive objects too; Unity's overload with no argument skips
        /// inactive GameObjects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal virtual void Wake() { }
        internal virtual void Sleep() { }
        internal virtual Component Copy(GameObject owner)
        {
            // This is a shallow copy, so fields in the clone that point at objects or components
            // still point at the originals; Unity points references inside the copied hierarchy at
            // the clones.
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awake, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool Live => on && !destroyed && gameObject.activeInHierarchy;

        // The engine finds its messages by name, private ones and those of base classes too.
        internal object Send(string message)
        {
            for (var t = GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (m != null) return m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return null;
        }

        internal override void Wake()
        {
            if (!awake) { awake = true; Send("Awake"); }
            if (on) Send("OnEnable");
        }

        internal override void Sleep() { if (on) Send("OnDisable"); }

        internal override Component Copy(GameObject owner)
        {
            var b = (Behaviour)base.Copy(owner);
            b.awake = b.started = false;
            return b;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        // Runs to the next yield that waits: a yielded IEnumerator runs inside this coroutine.
        internal void Step()
        {
            while (!done)
            {
                if (!stack.Peek().MoveNext()) { stack.Pop(); done = stack.Count == 0; }
                else if (stack.Peek().Current is IEnumerator inner) stack.Push(inner);
                else return;
            }
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        float end = -1f;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (end < 0) end = Time.realtimeSinceStartup + seconds;
                return Time.realtimeSinceStartup < end;
            }
        }
    }

    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// position is a plain field that moving or changing a parent never updates; in Unity,
        /// children follow their parent's position.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        /// <summary>
        /// Here lossyScale is a field anyone can set; in Unity it is read-only and comes from the
        /// scales of the object and its parents.
        /// </summary>
        public Vector3 lossyScale = Vector3.one;

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children whose name matches exactly are searched, and a path such as "a/b"
        /// finds nothing; Unity follows the path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        internal override Component Copy(GameObject owner)
        {
            var t = (Transform)base.Copy(owner);
            t.parentTransform = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }

    public struct Rect
    {
        public float width, height;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        /// <summary>
        /// The order is thrown away here, and the attribute does nothing; Unity keeps it as order
        /// and runs scripts by it.
        /// </summary>
        public DefaultExecutionOrder(int order) { }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static Vector3 mousePosition => Host.pointer;
        /// <summary>
        /// Only the left button (0) can ever be down in this stub; Unity reports every mouse
        /// button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Host.held;
        public static bool GetKeyDown(KeyCode key) => Host.keysDown.Contains(key);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// When no active Camera exists, this stub makes one; Unity returns null when no enabled
        /// camera is tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>() ?? new GameObject("Main Camera").AddComponent<Camera>();

        // One screen pixel is one world unit; z is the depth ahead of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
    }

    public enum SystemLanguage { English, French, Japanese, ChineseSimplified, ChineseTraditional }

    public static class Application
    {
        // Settable by the host; on a device the build and the system give them.
        public static string version { get; set; } = "1.0.0";
        public static string persistentDataPath { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        public static void OpenURL(string url) => Host.Log("URL opened: " + url);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes and reads public properties and skips private
        /// [SerializeField] fields; Unity's JsonUtility does the opposite on both counts.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        // Reads the files copied beside the program into Resources/, found by name without extension.
        public static T Load<T>(string path) where T : Object
        {
            var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            if (file == null) return null;
            Object asset = typeof(T) == typeof(AudioClip) ? new AudioClip() : new TextAsset(File.ReadAllText(file));
            asset.name = path;
            return asset as T;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Nothing is heard, and isPlaying stays true until Stop or Pause; in Unity it turns false
        /// when a clip that doesn't loop ends.
        /// </summary>
        public void Play() { isPlaying = true; Host.Log($"sound {clip?.name} started, volume {volume}{(loop ? ", looping" : "")}"); }
        public void Stop() { isPlaying = false; Host.Log($"sound {clip?.name} stopped"); }
        public void Pause() { isPlaying = false; Host.Log($"sound {clip?.name} paused"); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => Host.Log($"sound {oneShot?.name} played once, volume {volume * volumeScale}");
    }

    public class Canvas : Behaviour { }

    public class ParticleSystem : Component
    {
        float rate, arc = 360f;
        Vector3 shapeRotation;
        Color color = Color.white;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public EmissionModule emission => new EmissionModule { system = this };
        public ShapeModule shape => new ShapeModule { system = this };
        public MainModule main => new MainModule { system = this };

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get => system.rate; set => system.rate = value; }
        }

        public struct ShapeModule
        {
            internal ParticleSystem system;
            public float arc { get => system.arc; set => system.arc = value; }
            public Vector3 rotation { get => system.shapeRotation; set => system.shapeRotation = value; }
        }

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.color; set => system.color = value; }
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        // Straight lines between the keys (the engine's tangents are not kept), held past the ends.
        public float Evaluate(float time)
        {
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }
}
