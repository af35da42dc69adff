// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.Audio): not a rebuild, only the members the game's scripts call, with the behaviour
// they rely on. Host, at the end, is what the start and the tests drive; Unity has no such class.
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
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        // Clones a GameObject with its components' fields; references to the original's own parts
        // point at the clone's, and lists are copied.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be cloned here, and only its own components: children are not
            // copied, unlike Unity, which clones the whole hierarchy and also accepts a component.
            var o = original as GameObject;
            var c = new GameObject(o.name + "(Clone)") { tag = o.tag };
            c.activeSelf = false;
            c.transform.position = o.transform.position;
            c.transform.rotation = o.transform.rotation;
            var map = new Dictionary<object, object> { [o] = c, [o.transform] = c.transform };
            // MemberwiseClone copies every field, private and non-serialized ones too, whereas
            // Unity copies only serialized fields.
            foreach (Component k in o.comps.Skip(1)) map[k] = c.Attach(k.Copy());
            foreach (Component n in c.comps.Skip(1))
            {
                if (n is MonoBehaviour m) m.awoken = m.started = false;
                for (Type t = n.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(n);
                        if (v != null && map.TryGetValue(v, out object r)) f.SetValue(n, r);
                        else if (v is IList && !(v is Array)) f.SetValue(n, Activator.CreateInstance(v.GetType(), v));
                    }
            }
            c.SetActive(o.activeSelf);
            return (T)(Object)c;
        }

        public static void Destroy(Object o)
        {
            // Destruction takes effect at once here; Unity delays it until the end of the frame.
            o.destroyed = true;
            if (o is GameObject g) { Host.Stop(g); Host.objects.Remove(g); }
            else if (o is Component c) c.gameObject.comps.Remove(c);
        }

        public static void DontDestroyOnLoad(Object o) => ((o as GameObject) ?? ((Component)o).gameObject).kept = true;

        public static T FindObjectOfType<T>() where T : Object => Host.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Host.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            // While a scene is being built, Awake is put off until the load ends, whereas Unity
            // calls it during AddComponent.
            if (activeInHierarchy && !Host.loading) c.Activated();
            return c;
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            comps.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Changed(value);
        }

        // Awake and OnEnable on activation, coroutines stopped on deactivation, children alike.
        void Changed(bool on)
        {
            // No OnDisable is sent on deactivation, unlike Unity.
            if (!on) Host.Stop(this);
            else if (!Host.loading) Wake();
            foreach (GameObject o in Host.objects.ToList())
                if (o.transform.parent == transform && o.activeSelf) o.Changed(on);
        }

        internal void Wake()
        {
            foreach (Component c in comps.ToList())
                if (activeInHierarchy) c.Activated();
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Activated() { }
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        /// <summary>
        /// Only the link is stored: positions stay world positions and children do not follow a
        /// moving parent, unlike Unity.
        /// </summary>
        public void SetParent(Transform p) => parent = p;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal override void Activated()
        {
            if (!awoken) { awoken = true; Host.Send(this, "Awake"); }
            if (gameObject.activeInHierarchy) Host.Send(this, "OnEnable");
        }

        public void StartCoroutine(IEnumerator routine) => Host.Run(this, routine);
        public void StartCoroutine(string methodName) => Host.Run(this, (IEnumerator)Host.Send(this, methodName));
        public void StopAllCoroutines() => Host.Stop(this);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is sent to the new asset, unlike Unity.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1f;
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        public static int Range(int min, int max) => rng.Next(min, max);
        /// <summary>
        /// The maximum is never returned here, whereas Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // Turns a toward b through the angle between them by t, and moves its length by t.
        public static Vector3 SlerpUnclamped(Vector3 a, Vector3 b, float t)
        {
            float ma = a.magnitude, mb = b.magnitude;
            if (ma < 1e-5f || mb < 1e-5f) return a + (b - a) * t;
            Vector3 na = a * (1 / ma), nb = b * (1 / mb);
            float dot = Math.Clamp(na.x * nb.x + na.y * nb.y + na.z * nb.z, -1f, 1f);
            Vector3 side = nb - na * dot;
            if (side.magnitude < 1e-5f) return a + (b - a) * t;
            double angle = Math.Acos(dot) * t;
            Vector3 dir = na * (float)Math.Cos(angle) + side * (float)(Math.Sin(angle) / side.magnitude);
            return dir * (ma + (mb - ma) * t);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public enum KeyCode { None, Space }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        public static Touch[] touches => Host.touch is Touch t ? new[] { t } : new Touch[0];
        // This host feeds touches only: no mouse button is ever down.
        public static bool GetMouseButton(int button) => false;
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    // Kept in a plain file (key=value lines) in the working folder, or where PLAYERPREFS points.
    public static class PlayerPrefs
    {
        internal static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
        internal static Dictionary<string, int> data;

        static Dictionary<string, int> Data => data ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Data.TryGetValue(key, out int v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            Data[key] = value;
            // The file is rewritten on every SetInt; Unity writes preferences to disk on Save or
            // on quit.
            File.WriteAllLines(path, Data.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Pause, since no clip ever ends here, unlike Unity.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }

    // A circle: objects whose circles begin to overlap get OnTriggerEnter2D.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        internal bool Contains(Vector2 p) => ((Vector2)transform.position - p).magnitude < radius;
    }

    public enum ParticleSystemTriggerEventType { Enter }

    // Emits a burst at each activation; particles move by their velocity and age out.
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity;
            public float remainingLifetime;
        }

        public struct MainModule
        {
            internal ParticleSystem ps;
            public int maxParticles { get => ps.max; set => ps.max = value; }
        }

        public struct TriggerModule
        {
            internal ParticleSystem ps;
            public bool enabled { get => ps.triggerOn; set => ps.triggerOn = value; }
            public void SetCollider(int index, Component collider) => ps.collider = (Collider2D)collider;
        }

        public float startSpeed = 3f, startLifetime = 5f;
        int max = 10;
        bool triggerOn;
        Collider2D collider;
        List<Particle> live = new List<Particle>(), entered = new List<Particle>();

        public MainModule main => new MainModule { ps = this };
        public TriggerModule trigger => new TriggerModule { ps = this };
        public int particleCount => live.Count;

        internal override void Activated()
        {
            for (int i = 0; i < max; i++)
            {
                double a = Random.rng.NextDouble() * 2 * Math.PI;
                float s = startSpeed * Random.Range(0.5f, 1f);
                live.Add(new Particle { position = transform.position, velocity = new Vector3((float)Math.Cos(a) * s, (float)Math.Sin(a) * s, 0), remainingLifetime = startLifetime });
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, live.Count);
            live.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size) => live = particles.Take(size).ToList();
        public bool IsAlive() => live.Count > 0;

        public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
        {
            particles.Clear();
            particles.AddRange(entered);
            return entered.Count;
        }

        internal void Simulate(float dt)
        {
            live = live.Select(p => { p.position += p.velocity * dt; p.remainingLifetime -= dt; return p; })
                       .Where(p => p.remainingLifetime > 0).ToList();
            entered.Clear();
            if (!triggerOn || !collider || !collider.gameObject.activeInHierarchy) return;
            entered = live.Where(p => collider.Contains(p.position)).ToList();
            live.RemoveAll(p => collider.Contains(p.position));
            if (entered.Count > 0) Host.SendAll(gameObject, "OnParticleTrigger");
        }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspector : Attribute { }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }

    /// <summary>
    /// The host's side, for the start and the tests only: scene builders, frames, touches and keys.
    /// </summary>
    public static class Host
    {
        class Routine { public MonoBehaviour owner; public IEnumerator it; public double until; public bool stopped; }

        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static Touch? touch;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static bool loading;
        internal static double now;
        internal static string pendingScene;
        static List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Objects => objects;
        public static void Press(KeyCode key) => keys.Add(key);

        // A clean engine: no objects, time at 0, PlayerPrefs read from prefsPath, Random seeded.
        public static void Reset(string prefsPath, int seed)
        {
            objects.Clear(); routines.Clear(); invokes.Clear(); touching.Clear(); keys.Clear();
            touch = null; pendingScene = null; now = 0; Time.time = 0; Time.timeScale = 1f;
            SceneManagement.SceneManager.Clear();
            PlayerPrefs.path = prefsPath; PlayerPrefs.data = null;
            Random.rng = new System.Random(seed);
        }

        public static void Frame(float seconds)
        {
            if (pendingScene != null) Load();
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            List<MonoBehaviour> fresh;
            while ((fresh = Live<MonoBehaviour>().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in fresh)
                    if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (Routine r in routines.ToList())
                if (!r.stopped && Ready(r) && !Step(r)) routines.Remove(r);
            foreach (var i in invokes.Where(i => i.at <= now + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.gameObject.destroyed) Send(i.owner, i.method);
            }
            foreach (ParticleSystem p in Live<ParticleSystem>()) p.Simulate(Time.deltaTime);
            // Triggers are delivered after Update and coroutines, while Unity runs physics and
            // trigger messages before Update.
            Collide();
            keys.Clear();
            if (touch is Touch t) touch = t.phase >= TouchPhase.Ended ? (Touch?)null : t with { phase = TouchPhase.Stationary };
        }

        // Everything not kept is destroyed, the builder makes the scene, then Awake/OnEnable and sceneLoaded.
        static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject o in objects.ToList()) if (!o.kept) Object.Destroy(o);
            int first = objects.Count;
            loading = true;
            Scenes[name]();
            loading = false;
            foreach (GameObject o in objects.Skip(first).ToList()) o.Wake();
            SceneManagement.SceneManager.Loaded(name);
        }

        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<T>()).ToList();

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        internal static void SendAll(GameObject o, string message, params object[] args)
        {
            foreach (MonoBehaviour b in o.GetComponents<MonoBehaviour>()) Send(b, message, args);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            if (Step(r)) routines.Add(r);
        }

        static bool Step(Routine r)
        {
            if (!r.it.MoveNext()) return false;
            if (r.it.Current is WaitForSeconds w) r.until = now + w.seconds;
            return true;
        }

        static bool Ready(Routine r) => r.it.Current is WaitForSeconds ? now >= r.until - 1e-6
            : !(r.it.Current is WaitUntil u) || u.predicate();

        internal static void Stop(GameObject o) => Stop(r => r.owner.gameObject == o);
        internal static void Stop(MonoBehaviour b) => Stop(r => r.owner == b);

        static void Stop(Func<Routine, bool> which)
        {
            foreach (Routine r in routines.Where(which)) r.stopped = true;
            routines.RemoveAll(r => r.stopped);
        }

        static void Collide()
        {
            List<Collider2D> cs = Live<Collider2D>();
            var overlaps = new HashSet<(Collider2D, Collider2D)>();
            var begun = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    if (a.gameObject == b.gameObject || ((Vector2)a.transform.position - (Vector2)b.transform.position).magnitude >= a.radius + b.radius) continue;
                    overlaps.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) begun.Add((a, b));
                }
            touching = overlaps;
            foreach (var (a, b) in begun)
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                    if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) SendAll(self.gameObject, "OnTriggerEnter2D", other);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The load happens at the start of the next frame.
        public static void LoadScene(string sceneName)
        {
            if (Host.Scenes.ContainsKey(sceneName)) Host.pendingScene = sceneName;
            else Debug.Log("Scene '" + sceneName + "' couldn't be loaded");
        }

        internal static void Loaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class InputField : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Audio
{
    // Only so that `using UnityEngine.Audio;` resolves: the scripts call nothing in it.
    public class AudioMixer : Object { }
}
