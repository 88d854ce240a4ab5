// Stand-in for the Unity engine's player loop: the host calls Engine.Step once a frame. It runs
// the lifecycle messages, fixed steps and physics, coroutines and Invokes, pending destroys and
// scene loads in the engine's order; Time, Debug, PlayerPrefs, Screen and QualitySettings hold
// what the game's scripts read and write.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool loading;
        static float fixedAccumulator;

        internal class Invocation { public MonoBehaviour owner; public string method; public float due; }

        /// <summary>Clears every object and all timing, as a new start of the program: what a
        /// script still holds of the old run reads as destroyed.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); pendingDestroys.Clear(); coroutines.Clear(); invokes.Clear();
            fixedAccumulator = 0;
            Time.Reset();
            Input.Clear();
            Debug.exceptions.Clear();
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>Runs one frame of <paramref name="step"/> real seconds.</summary>
        public static void Step(float step)
        {
            Time.BeginFrame(step);
            CallStarts();
            if (Time.timeScale > 0)
            {
                fixedAccumulator += Time.deltaTime;
                int guard = 0;
                // Fixed steps catch up on the banked time but stop after 50 in one frame; time
                // beyond that stays in the accumulator for later frames, whereas Unity bounds the
                // catch-up with Time.maximumDeltaTime.
                while (fixedAccumulator >= Time.fixedDeltaTime && guard++ < 50)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Broadcast("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    Time.inFixedStep = false;
                }
            }
            Broadcast("Update");
            foreach (Animator a in Object.FindObjectsOfType<Animator>()) if (a.enabled) a.Update(Time.deltaTime);
            RunCoroutines();
            RunInvokes();
            Broadcast("LateUpdate");
            foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                if (cam.enabled) foreach (MonoBehaviour m in cam.GetComponents<MonoBehaviour>()) if (m.enabled) m.Call("OnPostRender");
            EndFrame();
        }

        static void CallStarts()
        {
            foreach (MonoBehaviour m in Live())
                if (m.awoken && !m.started && m.enabled)
                {
                    m.started = true;
                    m.Call("Start");
                }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m && !m.destroyed && go.activeInHierarchy) yield return m;
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour m in Live())
                if (m.enabled && m.awoken)
                {
                    if (!m.started) { m.started = true; m.Call("Start"); }
                    m.Call(message);
                }
        }

        internal static void EndFrame()
        {
            foreach (var d in pendingDestroys.ToArray())
                if (d.due <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.obj); }
            // PlayerPrefs changes reach the file at the end of any frame that made them; Unity
            // writes them on Save or when the application quits.
            PlayerPrefs.Flush();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            GameObject go = (GameObject)obj;
            foreach (Transform t in go.transform.SelfAndDescendants().Reverse())
            {
                bool wasActive = t.gameObject.activeInHierarchy;
                foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c, wasActive);
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c is MonoBehaviour m && m.awoken)
            {
                if (wasActive && m.enabled) m.Call("OnDisable");
                m.Call("OnDestroy");
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
            coroutines.RemoveAll(co => co.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }

        /// <summary>Awake once, then OnEnable when enabled, as a component comes alive.</summary>
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                SetSerializedDefaults(c);
                b.awoken = true;
                (b as MonoBehaviour)?.Call("Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.OnEnabledByEngine();
                (b as MonoBehaviour)?.Call("OnEnable");
            }
        }

        /// <summary>Brings to life every component below <paramref name="go"/> that is active in
        /// the hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToArray()) Awaken(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && m.awoken)
                {
                    if (m.enabled) m.Call("OnDisable");
                    foreach (Coroutine co in coroutines) if (co.owner == m) co.stopped = true;
                }
        }

        /// <summary>After a scene is built: every active object's Awake and OnEnable.</summary>
        internal static void AwakenAll()
        {
            loading = false;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Activate(go);
        }

        // ---- serialization defaults, as the engine gives a loaded component ----
        internal static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized
            && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

        static IEnumerable<FieldInfo> SerializedFields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        static bool IsSerializableClass(Type t) => t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable
            && t != typeof(string) && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;

        /// <summary>Unset strings become "", arrays and lists empty, serializable classes created.</summary>
        internal static void SetSerializedDefaults(object target, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) v = Activator.CreateInstance(t);
                    if (v != null) f.SetValue(target, v);
                }
                if (v != null && IsSerializableClass(t) && !(v is IEnumerable)) SetSerializedDefaults(v, depth + 1);
                else if (v is IList list) foreach (object e in list) if (e != null && IsSerializableClass(e.GetType())) SetSerializedDefaults(e, depth + 1);
            }
        }

        // ---- Instantiate: the hierarchy with its components and their serialized values ----
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, m_Active = src.m_Active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            ((RectTransform)go.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
            ((RectTransform)go.transform).anchoredPosition = ((RectTransform)src.transform).anchoredPosition;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children.ToArray())
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (IsSerialized(f) || t.Assembly == typeof(Engine).Assembly) && f.Name != "m_GameObject")
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) n.Add(CopyValue(e, map));
                return n;
            }
            if (v.GetType().IsValueType) return v;
            if (v.GetType().IsSerializable && v.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                object n = Activator.CreateInstance(v.GetType());
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = !c.stopped && c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            object y = c.routine.Current;
            if (y is WaitForSeconds w) { float until = Time.time + w.seconds; c.waiting = () => Time.time >= until; }
            else if (y is WaitForSecondsRealtime r) { float until = Time.realtimeSinceStartup + r.seconds; c.waiting = () => Time.realtimeSinceStartup >= until; }
            else { int frame = Time.frameCount; c.waiting = () => Time.frameCount > frame; }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped) { coroutines.Remove(c); continue; }
                if (c.waiting == null || c.waiting()) Advance(c);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.due).ToArray())
            {
                if (i.due > Time.time) continue;
                invokes.Remove(i);
                i.owner.Call(i.method);
            }
        }
    }

    public static class Time
    {
        static float m_DeltaTime;
        internal static bool inFixedStep;
        /// <summary>The fixed step while FixedUpdate runs, as in the engine.</summary>
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : m_DeltaTime; } private set { m_DeltaTime = value; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Counts only the seconds that Step was given, not the wall clock as Unity's does, so time
        /// the host spends between steps adds nothing.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            unscaledTime += step;
            time += deltaTime;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may silence them.</summary>
        public static Action<string> logger = s => Console.Error.WriteLine(s);
        public static void Log(object message) => logger?.Invoke(message?.ToString());
        /// <summary>
        /// Written like any other log line; Unity marks it as an error.
        /// </summary>
        public static void LogError(object message) => Log(message);
        /// <summary>Exceptions that scripts threw, logged and passed over as the engine does.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static void LogException(Exception e) { exceptions.Add(e); Log(e.ToString()); }
        /// <summary>
        /// Draws nothing; in Unity it shows a line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
    }

    /// <summary>Kept in a file between runs: the path comes from the UNITY_PLAYERPREFS setting
    /// (an environment variable), else PlayerPrefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static bool dirty;
        static string m_Path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt";
        public static string path { get { return m_Path; } set { m_Path = value; values = null; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t');
                        string v = Uri.UnescapeDataString(p[2]);
                        values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        static void Set(string key, object v) { Values[key] = v; dirty = true; }
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v);
        public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void Save() { dirty = true; Flush(); }

        internal static void Flush()
        {
            if (!dirty || values == null) return;
            dirty = false;
            File.WriteAllLines(path, values.Select(kv => (kv.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that the host may change; Unity reports the real screen or window size and
        /// gives scripts no setter.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Kept only, with no effect here; Unity applies them to rendering.
        /// </summary>
        public static int vSyncCount;
        public static int antiAliasing;
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        /// <summary>
        /// Kept only; no fog or skybox is drawn here, unlike Unity.
        /// </summary>
        public static bool fog;
        public static Material skybox;
    }
}
