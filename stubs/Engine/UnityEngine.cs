/*
 * Stand-in for the Unity engine (UnityEngine and its SceneManagement and EventSystems parts), not a
 * rebuilt engine: the members the game's scripts call, a scene of GameObjects with components, the
 * message methods (Awake, OnEnable, Start, Update, OnDisable, OnTrigger...) found by name and
 * called at the engine's moments, coroutines resumed frame by frame, and device effects reported on
 * standard output one a line. The host builds scene 0 (Engine.BuildScene) and runs Engine.Frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<int> BuildScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool loading;
        internal static int pendingScene = -1;

        public static void Report(string kind, string what) => Console.WriteLine("[" + kind + "] " + what);

        internal static IEnumerable<T> Active<T>() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Frame(float deltaTime)
        {
            if (pendingScene >= 0) Load();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var b in Active<MonoBehaviour>().Where(b => !b.started))
                if (b.Alive()) { b.started = true; Send(b, "Start"); }
            foreach (var b in Active<MonoBehaviour>().Where(b => b.started))
                if (b.Alive()) Send(b, "Update");
            // Every pair of active colliders whose boxes overlap gets trigger messages, with no
            // trigger flag or Rigidbody needed, unlike Unity, which sends OnTrigger messages only
            // when a trigger collider and a Rigidbody take part.
            var now = new HashSet<(Collider, Collider)>();
            var colliders = Active<Collider>().ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].bounds.Intersects(colliders[j].bounds)) now.Add((colliders[i], colliders[j]));
            foreach (var p in now) Touch(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p))) Touch(p, "OnTriggerExit");
            touching = now;
            foreach (var r in routines.ToList())
                if (!r.owner.Alive()) routines.Remove(r);
                else if (r.Ready() && !r.Step()) routines.Remove(r);
            Input.held.Clear();
        }

        static void Touch((Collider a, Collider b) p, string message)
        {
            foreach (var b in p.a.gameObject.components.OfType<MonoBehaviour>().ToList()) if (b.Alive()) Send(b, message, p.b);
            foreach (var b in p.b.gameObject.components.OfType<MonoBehaviour>().ToList()) if (b.Alive()) Send(b, message, p.a);
        }

        static void Load()
        {
            foreach (var b in Active<MonoBehaviour>()) Send(b, "OnDisable");
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            routines.Clear();
            touching.Clear();
            loading = true;
            BuildScene(pendingScene);
            loading = false;
            pendingScene = -1;
            foreach (var b in Active<MonoBehaviour>()) Enable(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (loading) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            Send(b, "OnEnable");
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (loading || method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report("exception", e.InnerException.ToString()); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            if (r.Step()) routines.Add(r);
        }

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            object wait;
            float until;

            public bool Ready()
            {
                // Waiting on a WWW blocks the whole frame until the request ends, up to its 10 s
                // timeout, unlike Unity, where frames keep running while a coroutine waits on it.
                if (wait is WWW www) www.request.Wait();
                return Time.time >= until;
            }

            public bool Step()
            {
                try
                {
                    while (stack.Count > 0)
                    {
                        if (!stack.Peek().MoveNext()) { stack.Pop(); continue; }
                        wait = stack.Peek().Current;
                        if (wait is IEnumerator inner) { stack.Push(inner); continue; }
                        // Any yielded value other than WaitForSeconds or an enumerator waits no
                        // time, so a routine started in Update resumes in this same frame's
                        // routine pass, whereas Unity resumes after null in the next frame.
                        until = Time.time + (wait is WaitForSeconds w ? w.seconds : 0);
                        return true;
                    }
                }
                catch (Exception e) { Report("exception", e.ToString()); }
                return false;
            }
        }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is object && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Acts at once and sends no OnDisable or OnDestroy, unlike Unity, which defers destruction
        /// to the end of the frame and sends both.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
            if (o is GameObject g)
            {
                g.transform.parent = null;
                foreach (var child in g.GetComponentsInChildren<Transform>()) { child.gameObject.destroyed = true; Engine.objects.Remove(child.gameObject); }
            }
        }

        public static T FindObjectOfType<T>() => Engine.Active<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = GetComponentsInChildren<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList();
            active = value;
            var after = GetComponentsInChildren<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList();
            foreach (var b in before.Except(after)) Engine.Send(b, "OnDisable");
            foreach (var b in after.Except(before)) Engine.Enable(b);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included here, while Unity's GetComponentInChildren and
        /// GetComponentsInChildren skip inactive objects unless told to include them.
        /// </summary>
        public IEnumerable<T> GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.ToList().SelectMany(c => c.gameObject.GetComponentsInChildren<T>()));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) Engine.Enable(b);
            return c;
        }

        /// <summary>
        /// The name is matched whole, so a path with a slash, which Unity's Find accepts, finds
        /// nothing here.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal bool Alive() => this && gameObject.activeInHierarchy && !gameObject.destroyed;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        /// <summary>
        /// Adds parent offsets only, with no rotation or scale, whereas Unity applies each parent's
        /// rotation and scale.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;
        /// <summary>
        /// Looks at direct children by exact name only, whereas Unity's Transform.Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion { }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color Lerp(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        internal bool Intersects(Bounds o) =>
            Math.Abs(center.x - o.center.x) * 2 < size.x + o.size.x && Math.Abs(center.y - o.center.y) * 2 < size.y + o.size.y
            && Math.Abs(center.z - o.center.z) * 2 < size.z + o.size.z;
    }

    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object { }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        public Material[] materials => sharedMaterials;
        public Material sharedMaterial { get => sharedMaterials[0]; set => sharedMaterials = new[] { value }; }
    }

    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { }
    public class Canvas : Component { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// Out-of-range coordinates index the flat array directly, so an x past the width reads the
        /// next row and others throw, unlike Unity, which clamps or repeats them by wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[y * width + x];
        public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
        public void Apply() { }

        // The stand-in renders nothing, so the screen reads as black; it reports which canvases it shows.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int x = 0; x < source.width; x++)
                for (int y = 0; y < source.height; y++) SetPixel(destX + x, destY + y, Color.black);
            Engine.Report("screen", $"read {source.width}x{source.height}, canvases shown: "
                + string.Join(", ", Engine.Active<Canvas>().Select(c => c.name)));
        }

        public byte[] EncodeToPNG()
        {
            var rgba = new byte[width * height * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                var c = pixels[(height - 1 - i / width) * width + i % width];
                var channels = new[] { c.r, c.g, c.b, c.a };
                for (int k = 0; k < 4; k++) rgba[i * 4 + k] = (byte)Math.Round(Math.Clamp(channels[k], 0, 1) * 255);
            }
            var png = new MemoryStream();
            new ImageWriter().WritePng(rgba, width, height, ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Engine.Report("sound", clip?.name);
        public void PlayOneShot(AudioClip clip) => Engine.Report("sound", clip?.name);
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Component
    {
        public string state = "idle";
        public readonly Dictionary<string, int> parameters = new Dictionary<string, int>();
        public readonly Dictionary<string, StateMachineBehaviour> behaviours = new Dictionary<string, StateMachineBehaviour>();
        public void SetInteger(string name, int value) => parameters[name] = value;

        public void Play(string stateName)
        {
            if (state == stateName) return;
            state = stateName;
            if (behaviours.TryGetValue(stateName, out var b)) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, so preferences are lost when the process ends, unlike Unity's
        /// PlayerPrefs, which persist on the device.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static string GetString(string key) => prefs.TryGetValue(key, out var v) ? v as string ?? "" : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key) => prefs.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string deviceName => Environment.MachineName;
        /// <summary>
        /// Always Handheld here, and the machine name serves as both device identifier and device
        /// name.
        /// </summary>
        public static DeviceType deviceType => DeviceType.Handheld;
        public static string deviceModel => "Stand-in device";
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, LinuxPlayer }

    public static class Application
    {
        public static string version = "1.0";
        public static string productName = "Game";
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static string persistentDataPath =>
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), productName)).FullName;

        public static void OpenURL(string url) => Engine.Report("url", url);
    }

    public static class Screen
    {
        public static int width = 320, height = 240;
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public enum KeyCode { Escape, Space, Return }

    public static class Input
    {
        /// <summary>
        /// A key counts as held only until the end of the frame after Hold, unlike Unity, where
        /// GetKey stays true while the key is down.
        /// </summary>
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static void Hold(KeyCode key) => held.Add(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Report("log", message?.ToString());
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
    }

    // A real HTTP request; HttpClient honours the standard http_proxy setting.
    public class WWW
    {
        internal readonly Task request;
        public string error { get; private set; }
        public string text { get; private set; }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form) { request = Send(url, form); }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        public static void PlayFullScreenMovie(string file, Color background, FullScreenMovieControlMode mode) =>
            Engine.Report("movie", $"{file} full screen on {background}, {mode}");
    }

    public class AndroidJavaObject
    {
        readonly string name;
        public AndroidJavaObject(string name) { this.name = name; }

        public T Call<T>(string method, params object[] args)
        {
            Engine.Report("android", $"{name}.{method}({string.Join(", ", args)})");
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) : base(className) { this.className = className; }
        public T GetStatic<T>(string field) where T : AndroidJavaObject => (T)(object)new AndroidJavaObject(className + "." + field);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        public GameObject currentSelectedGameObject;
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
        public float fillAmount = 1;
        public Sprite overrideSprite;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    [RequireComponent(typeof(Image))]
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        /// <summary>
        /// A plain delegate, called directly with no check of interactable, where Unity's onClick
        /// is an event a button raises only while interactable.
        /// </summary>
        public Action onClick;
        public Image image => GetComponent<Image>();
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
        public bool interactable = true;
    }
}
