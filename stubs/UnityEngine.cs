// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.Events), which
// cannot be had here. It is not Unity: it holds the members the game's scripts call and runs them the
// way the player loop does (lifecycle, frames, coroutines, scene loads, box raycasts, audio clocks).
// Members marked internal are the host's hooks, used by the example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static Scene activeScene;
        private static string pendingScene;
        private static LoadSceneMode pendingMode;

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        /// <summary>
        /// Unlike Unity, which reports a scene missing from the build settings as an error, this
        /// stub logs it through Debug.Log; a known scene is built only when Engine.Frame ends.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName))
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it is not in the build settings");
                return;
            }
            pendingScene = sceneName;
            pendingMode = mode;
        }

        /// <summary>
        /// Accepts any Scene and always returns true, whereas Unity returns false for a scene that
        /// is not loaded.
        /// </summary>
        public static bool SetActiveScene(Scene scene)
        {
            activeScene = scene;
            return true;
        }

        public static Scene GetActiveScene() { return activeScene; }

        // Runs at the end of the frame in which LoadScene was called.
        internal static void LoadPending()
        {
            if (pendingScene == null) return;
            var scene = new Scene { name = pendingScene };
            var mode = pendingMode;
            pendingScene = null;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.objects.ToList())
                {
                    if (!go.keepOnLoad && go.transform.parent == null) Object.DestroyImmediate(go);
                }
                activeScene = scene;
            }
            int first = Engine.objects.Count;
            Engine.building = true;
            builders[scene.name]();
            Engine.building = false;
            foreach (var go in Engine.objects.Skip(first).ToList()) Engine.Refresh(go);
            Engine.Guard(() => sceneLoaded?.Invoke(scene, mode));
        }
    }
}

namespace UnityEngine
{
    // The player loop: objects of the loaded scenes, their callbacks, coroutines and the frame.
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool building;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        // Finds a callback by name, private or protected, declared on the type or a base.
        internal static void Call(Behaviour behaviour, string name)
        {
            var type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            if (method != null) Guard(() => method.Invoke(behaviour, null));
        }

        // Brings Awake, OnEnable and OnDisable up to date for an object and its children.
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed) return;
            foreach (var behaviour in go.components.OfType<Behaviour>().ToList())
            {
                if (behaviour.destroyed || !go.activeInHierarchy && !behaviour.onEnabled) continue;
                if (!behaviour.awoken && go.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
                bool on = go.activeInHierarchy && behaviour.enabled;
                if (on != behaviour.onEnabled)
                {
                    behaviour.onEnabled = on;
                    Call(behaviour, on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return objects.ToList().Where(go => !go.destroyed).SelectMany(go => go.components.OfType<T>().ToList()).Where(c => !c.destroyed);
        }

        /// <summary>
        /// Only Start, Update and coroutines run each frame; Unity's FixedUpdate and LateUpdate are
        /// never called in this stub.
        /// </summary>
        internal static void Frame()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            var behaviours = Live<Behaviour>().ToList();
            foreach (var b in behaviours)
            {
                if (!b.destroyed && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in behaviours)
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach (var routine in coroutines.ToList())
            {
                // A routine stops only when its owner is destroyed; Unity also stops coroutines
                // when the owner's GameObject is deactivated.
                if (routine.owner.destroyed) coroutines.Remove(routine);
                else if (Time.frameCount >= routine.resumeFrame && Time.now >= routine.resumeTime) routine.Step();
            }
            Input.EndFrame();
            SceneManager.LoadPending();
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                var found = go.components.OfType<T>().FirstOrDefault(c => !((Object)c).destroyed);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Destroys at once and calls OnDisable where needed but never OnDestroy, which Unity also
        /// calls on destroyed scripts.
        /// </summary>
        public static void DestroyImmediate(Object target)
        {
            if (target == null) return;
            var go = target as GameObject;
            if (go == null)
            {
                var component = (Component)target;
                if (component is Behaviour b) Disable(b);
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            foreach (var child in go.transform.children.ToList()) DestroyImmediate(child.gameObject);
            foreach (var b in go.components.OfType<Behaviour>().ToList()) Disable(b);
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
            go.transform.SetParent(null, true);
            Engine.objects.Remove(go);
        }

        private static void Disable(Behaviour behaviour)
        {
            if (!behaviour.onEnabled) return;
            behaviour.onEnabled = false;
            Engine.Call(behaviour, "OnDisable");
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        private bool active = true;
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            // Components passed here are attached without Awake or OnEnable; those wait for the
            // object's next Engine.Refresh (AddComponent, SetActive, SetParent or the end of a
            // scene build), and Start waits with them, unlike Unity, which wakes them at once.
            foreach (var type in components.Where(t => t != typeof(RectTransform))) Attach((Component)Activator.CreateInstance(type));
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            Engine.Refresh(this);
            return component;
        }

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken, onEnabled, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject != null) Engine.Refresh(gameObject);
            }
        }

        public bool isActiveAndEnabled => onEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Sets the name to the type name and calls neither Awake nor OnEnable, which Unity
            // calls on a new ScriptableObject.
            return new T { name = typeof(T).Name };
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int resumeFrame;
        internal double resumeTime;

        internal void Step()
        {
            bool more = false;
            Engine.Guard(() => more = routine.MoveNext());
            if (!more)
            {
                Engine.coroutines.Remove(this);
                return;
            }
            resumeFrame = Time.frameCount + 1;
            // Any yield other than WaitForSeconds resumes next frame, so a yielded Coroutine or
            // AsyncOperation is not waited for, unlike Unity, which waits until it finishes.
            resumeTime = routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }
    }

    public sealed class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Drops min and max, which Unity keeps as the attribute's fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class Transform : Component
    {
        private Vector3 localPosition;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position ignores every localScale, unlike Unity, where a parent's scale also
            // scales its children's positions.
            get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.Refresh(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return $"({x:0.00}, {y:0.00})"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
        public override string ToString() { return $"({x:0.00}, {y:0.00}, {z:0.00})"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion Axis(float angle, float ax, float ay, float az)
            {
                float half = angle * Mathf.Deg2Rad / 2, s = (float)Math.Sin(half);
                return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
            }
            return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public Vector3 eulerAngles
        {
            get
            {
                float sinX = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
                float ex = (float)Math.Asin(sinX);
                float ey = (float)Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                float ez = (float)Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                float Wrap(float radians) { float d = radians * Mathf.Rad2Deg % 360; return d < -0.0001f ? d + 360 : Math.Abs(d) < 0.0001f ? 0 : d; }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            var q = new Quaternion(a.x + (b.x * sign - a.x) * t, a.y + (b.y * sign - a.y) * t, a.z + (b.z * sign - a.z) * t, a.w + (b.w * sign - a.w) * t);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01(float value) { return Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color Lerp(Color x, Color y, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }
        public override string ToString() { return $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})"; }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive); }
        /// <summary>
        /// NextDouble stays below 1, so maxInclusive itself is never returned, unlike Unity's float
        /// Range, which can return it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive); }
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        /// <summary>
        /// A fixed 1/60 second per frame, unlike Unity, where deltaTime is measured each frame;
        /// Time.now advances by it in Engine.Frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1 / 60f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, Escape, E }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseDown, mouseUp;

        internal static void PressKey(KeyCode key) { keysDown.Add(key); }
        internal static void SetMouse(bool down) { mouseDown = down; mouseUp = !down; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 is tracked; any other button reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 screen, unlike Unity, which reports the real window size;
        /// Camera.ScreenPointToRay uses these.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        internal static bool quitting;
        /// <summary>
        /// Reads the entry assembly's version, first three parts, or null if it has none, unlike
        /// Unity, which returns the project's configured version.
        /// </summary>
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3);

        /// <summary>
        /// Calls OnApplicationQuit on every live behaviour at once and only sets quitting, whereas
        /// Unity shuts the player down.
        /// </summary>
        public static void Quit()
        {
            foreach (var b in Engine.Live<Behaviour>().ToList()) Engine.Call(b, "OnApplicationQuit");
            quitting = true;
        }

        /// <summary>
        /// Prints the URL to standard output instead of opening a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[browser] " + url); }
    }

    public static class RenderSettings
    {
        public static float fogDensity;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[log] " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("[exception] " + exception); }
    }

    public struct LayerMask
    {
        // The project's layer names, as its tag manager settings hold them.
        internal static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "interactive", "ground" };
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public Vector3 point { get; internal set; }
    }

    // A box of the given size around its object's position.
    public class Collider : Component
    {
        public bool enabled = true;
        internal Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            float nearest = maxDistance;
            foreach (var collider in Engine.Live<Collider>())
            {
                if (!collider.enabled || !collider.gameObject.activeInHierarchy || (layerMask & 1 << collider.gameObject.layer) == 0) continue;
                Vector3 min = collider.transform.position - collider.size / 2, max = collider.transform.position + collider.size / 2;
                // Boxes are axis-aligned and ignore rotation and scale, and a ray starting inside
                // a box hits it at distance 0, unlike Unity, which skips colliders containing the
                // origin.
                float near = 0, far = float.MaxValue;
                bool missed = false;
                for (int axis = 0; axis < 3 && !missed; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float d = axis == 0 ? direction.x : axis == 1 ? direction.y : direction.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-6f)
                    {
                        missed = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    missed = near > far;
                }
                if (!missed && near <= nearest)
                {
                    nearest = near;
                    hitInfo = new RaycastHit { collider = collider, point = origin + direction * near };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var local = new Vector3((pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (pos.y / Screen.height * 2 - 1) * tan, 1);
            // The ray starts at the camera's position, unlike Unity, whose ray starts on the near
            // clip plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material { get; } = new Material();
    }

    // A blank placeholder for a sound: a name and a length.
    public class AudioClip : Object
    {
        public float length { get; }
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    // Keeps the play position of its clip in game time; nothing is heard.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, time;
        public bool loop, playOnAwake = true;
        private bool playing;
        internal AudioClip oneShot;
        private double oneShotEnd;

        public bool isPlaying => playing && isActiveAndEnabled;

        public void Play() { playing = clip != null; }

        public void Pause() { playing = false; }

        public void Stop() { playing = false; time = 0; }

        /// <summary>
        /// Holds one one-shot at a time, so a new call replaces the last, unlike Unity, where
        /// one-shots overlap; oneShotPlaying reports it until its length has passed.
        /// </summary>
        public void PlayOneShot(AudioClip oneShotClip)
        {
            oneShot = oneShotClip;
            oneShotEnd = Time.now + (oneShotClip == null ? 0 : oneShotClip.length);
        }

        internal bool oneShotPlaying => oneShot != null && Time.now < oneShotEnd;

        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        private void Update()
        {
            if (!playing || clip == null) return;
            time += Time.deltaTime * pitch;
            if (time < clip.length) return;
            if (loop) time %= clip.length;
            else Stop();
        }
    }
}
