// A plain stand-in for the parts of the Unity engine (UnityEngine) that the game's scripts call. It is no
// engine rebuilt: no rendering, physics simulation or animation playback. Scripts get Unity's lifecycle
// (Awake, OnEnable, Start, Update, OnDisable), coroutines, Instantiate and Destroy; class Host is the host's
// side: it runs frames on a clock, holds keys and starts a fresh scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side: the scene, the clock and the keys.</summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(double at, Object obj)> later = new List<(double, Object)>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        internal static double time;
        internal static int frame;

        /// <summary>Starts a fresh empty scene, with the clock at zero and no saved prefs.</summary>
        public static void NewScene()
        {
            objects.Clear(); coroutines.Clear(); later.Clear(); keys.Clear(); lastKeys.Clear();
            PlayerPrefs.ints.Clear();
            time = 0; frame = 0; Cursor.visible = true;
        }

        /// <summary>Runs one frame that lasts the given seconds, with these keys held through it.</summary>
        public static void Frame(float seconds, params KeyCode[] held)
        {
            time += seconds; frame++; Time.deltaTime = seconds;
            lastKeys = keys; keys = new HashSet<KeyCode>(held);
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in live.Where(b => !b.started))
                if (b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            foreach (var b in live)
                if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && c.frame < frame && time >= c.wakeAt) Step(c);
            foreach (var d in later.Where(l => l.at <= time).ToList()) { later.Remove(d); Object.Destroy(d.obj); }
        }

        internal static void Step(Coroutine c)
        {
            c.frame = frame;
            if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            c.wakeAt = time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static object Call(object target, string name, object arg = null)
        {
            var m = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null,
                m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>Wakes, or puts to sleep, the behaviours of an object and of its active children.</summary>
        internal static void SetActive(GameObject go, bool active)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
                if (active) b.BecomeActive(); else b.BecomeInactive();
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) SetActive(child.gameObject, active);
        }
    }

    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        // Like Unity's objects, one tests false, and equal to null, once it is destroyed.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0) { Host.later.Add((Host.time + t, obj)); return; }
            if (!obj) return;
            // Removes the object at once, unlike Unity, which destroys it only after the current
            // frame's Update loop.
            if (obj is GameObject go) go.Remove();
            else ((Component)obj).Remove();
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object =>
            Copy(original, parent, (position, rotation));

        // A copy of the object, its children and its components with their field values; references to
        // parts of the original point at the copy's own parts.
        static T Copy<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? at) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var go = (original as GameObject ?? (original as Component).gameObject).CopyTree(map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(c, Remap(f.GetValue(c), map));
            go.transform.Attach(parent);
            if (at != null) { go.transform.position = at.Value.position; go.transform.rotation = at.Value.rotation; }
            if (go.activeInHierarchy) Host.SetActive(go, true);
            return (T)map[original];
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (v is Hashtable h) return h.Clone();
            if (!(v is IList list)) return v;
            var l = v is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(v.GetType(), list);
            for (int i = 0; i < l.Count; i++) l[i] = Remap(l[i], map);
            return l;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        [NonSerialized] internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            this.components.Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            this.components[0].go = this;
            foreach (var t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Host.SetActive(this, activeInHierarchy);
        }

        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            (c as Behaviour)?.BecomeActive();
            return c;
        }

        /// <summary>Calls the named method, private ones too, on every script of this object, as physics
        /// does with OnTriggerEnter and OnTriggerExit.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A method that no script has is skipped silently, unlike Unity, whose default
            // SendMessage logs an error when nothing receives it.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Host.Call(b, methodName, value);
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.components.Clear();
            map[this] = copy;
            foreach (var c in components) copy.components.Add((Component)(map[c] = c.CopyFor(copy)));
            foreach (var child in transform.children) child.gameObject.CopyTree(map).transform.Attach(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            if (activeInHierarchy) Host.SetActive(this, false);
            transform.Attach(null);
            Gone(this);
        }

        static void Gone(GameObject go)
        {
            go.destroyed = true;
            Host.objects.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) Gone(child.gameObject);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public T GetComponent<T>() => go.GetComponent<T>();
        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        internal Component CopyFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.go = owner;
            if (c is Behaviour b) b.awoken = false;
            if (c is MonoBehaviour m) m.started = false;
            if (c is Transform t) t.Detached();
            return c;
        }

        internal void Remove()
        {
            (this as Behaviour)?.BecomeInactive();
            go.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool awoken;
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.activeInHierarchy) Host.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal void BecomeActive()
        {
            if (!gameObject.activeInHierarchy) return;
            if (!awoken) { awoken = true; Host.Call(this, "Awake"); }
            if (enabled && gameObject.activeInHierarchy) Host.Call(this, "OnEnable");
        }

        internal void BecomeInactive()
        {
            if (awoken && enabled) Host.Call(this, "OnDisable");
            Host.coroutines.RemoveAll(c => (object)c.owner == this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(string methodName, object value = null) =>
            StartCoroutine((IEnumerator)Host.Call(this, methodName, value), methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        Coroutine StartCoroutine(IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = this, name = name, routine = routine };
            Host.coroutines.Add(c);
            Host.Step(c);
            return c;
        }

        public void StopCoroutine(string methodName) =>
            Host.coroutines.RemoveAll(c => (object)c.owner == this && c.name == methodName);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal double wakeAt;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        [NonSerialized] Transform _parent;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
        public Transform parent
        {
            get => _parent;
            // Only moves the transform: going under an inactive parent calls no OnDisable here,
            // while in Unity the object leaves the active hierarchy and its scripts are disabled.
            set { var p = position; var r = rotation; Attach(value); position = p; rotation = r; }
        }

        internal void Attach(Transform parent)
        {
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
        }

        public Vector3 position
        {
            // Ignores localScale, unlike Unity, where a parent's scale also stretches its
            // children's positions.
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        internal void Detached()
        {
            _parent = null;
            children = new List<Transform>();
        }
    }

    public class RectTransform : Transform { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, while Unity's normalized returns a zero vector
        /// when the length is tiny.
        /// </summary>
        public Vector3 normalized => this / magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees about z, then x, then y, as Unity turns them.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        internal static Quaternion LookRotation(Vector3 f) =>
            Euler(-MathF.Asin(f.y / f.magnitude) * 180f / MathF.PI, MathF.Atan2(f.x, f.z) * 180f / MathF.PI, 0);

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public static int Abs(int value) => Math.Abs(value);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode { Return, C, D, V }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Host.lastKeys.Contains(key);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Knows only two names and gives -1 for any other, while Unity looks the name up in the
        /// project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) =>
            layerName == "Default" ? 0 : layerName == "IgnoreWallClipping" ? 14 : -1;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>An impulse changes the velocity at once; the stand-in's bodies weigh 1.</summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        Hashtable parameters = new Hashtable();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => (int)(parameters[name] ?? 0);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => (bool)(parameters[name] ?? false);
        /// <summary>
        /// A trigger stays set here because nothing consumes it, while in Unity the transition that
        /// uses it resets it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Plays nothing: it keeps the clips it was asked to play, in order.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false when a clip that does not
        /// loop ends.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Light : Behaviour { }
    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }
}
