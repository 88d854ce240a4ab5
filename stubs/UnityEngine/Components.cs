// Stand-in for the Unity engine's rendering, sound and animation components and assets: they
// keep the values the game's scripts set and read. Animator keeps parameters and its state, with
// the transitions a scene gives it; AudioSource and ParticleSystem keep whether they play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Color backgroundColor;
        public float depth;
        public int cullingMask = -1;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public Ray ScreenPointToRay(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height, tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
        public void Render() { }
    }

    public class AudioClip : Object { public float length = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>Sounds this source started, for the host to show.</summary>
        public int timesPlayed;
        public void Play() { isPlaying = true; timesPlayed++; }
        public void PlayOneShot(AudioClip c, float v = 1f) { timesPlayed++; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        internal override void OnEnabledByEngine() { if (playOnAwake && clip != null && !isPlaying) Play(); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool playOnAwake = true;
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
        public void Emit(int count) { }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public float rateOverTime { get { return ps.rateOverTime; } set { ps.rateOverTime = value; } }
            public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
        }
        internal float rateOverTime = 10;
        internal bool emissionEnabled = true;
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float simulationSpeed { get { return ps.simulationSpeed; } set { ps.simulationSpeed = value; } }
            public Color startColor { get { return ps.startColor; } set { ps.startColor = value; } }
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
        }
        internal float simulationSpeed = 1;
        internal Color startColor = Color.white;
        internal bool loop;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply() { }
    }
    public enum TextureFormat { RGB24, ARGB32, RGBA32 }

    /// <summary>A blank placeholder for the game's art.</summary>
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D(1, 1);
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material m) { color = m.color; mainTexture = m.mainTexture; shader = m.shader; }
        public Material(Shader s) { shader = s; }
        public void SetColor(string n, Color c) { props[n] = c; if (n == "_Color") color = c; }
        public Color GetColor(string n) => props.TryGetValue(n, out object v) ? (Color)v : color;
        public void SetFloat(string n, float f) { props[n] = f; }
        public void SetFloat(int id, float f) { props[id.ToString()] = f; }
        public float GetFloat(string n) => props.TryGetValue(n, out object v) ? (float)v : 0;
        public void SetTexture(string n, Texture t) { props[n] = t; }
        public void SetTextureOffset(string n, Vector2 o) { props[n + "_ST"] = o; }
        public bool HasProperty(string n) => true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        Material[] m_Materials;
        public Material sharedMaterial;
        public Material material { get { return m_Material ?? (m_Material = sharedMaterial == null ? new Material() : new Material(sharedMaterial)); } set { m_Material = value; } }
        public Material[] materials { get { return m_Materials ?? (m_Materials = new[] { material }); } set { m_Materials = value; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int i, float w) { weights[i] = w; }
        public float GetBlendShapeWeight(int i) => weights.TryGetValue(i, out float w) ? w : 0;
    }
    public class LineRenderer : Renderer
    {
        public int positionCount = 2;
        public float startWidth = 1, endWidth = 1, widthMultiplier = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
        public void SetPosition(int i, Vector3 p) { points[i] = p; }
        public Vector3 GetPosition(int i) => points.TryGetValue(i, out Vector3 p) ? p : Vector3.zero;
        public void SetVertexCount(int n) { positionCount = n; }
        public void SetWidth(float s, float e) { startWidth = s; endWidth = e; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int blendShapeCount;
        public Bounds bounds;
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }
    public class MeshFilter : Component { public Mesh mesh = new Mesh(); public Mesh sharedMesh; }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public float intensity = 1, range = 10, spotAngle = 30;
        public Color color = Color.white;
        public LightType type = LightType.Directional;
    }

    public class Projector : Behaviour
    {
        public Material material;
        public float fieldOfView = 60, orthographicSize = 1, farClipPlane = 100;
        public bool orthographic;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime;
        public float length;
        public bool IsName(string name) => state == name || (state != null && state.EndsWith("." + name));
    }

    /// <summary>Parameters and the current state; the start state and the transitions a job needs
    /// are scene data: a transition moves to its state when its parameter holds its value.</summary>
    public class Animator : Behaviour
    {
        public class Transition
        {
            public string from, to, parameter;
            public object value;
            public float after;
        }
        public string startState = "";
        public List<Transition> transitions = new List<Transition>();
        public float speed = 1f;
        public bool applyRootMotion;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;
        float stateTime;
        readonly HashSet<string> triggers = new HashSet<string>();

        string State => state ?? (state = startState);
        public void Play(string name, int layer = -1, float normalizedTime = 0) { state = name; stateTime = 0; }
        public void Play(int hash) { }
        public void CrossFade(string name, float t, int layer = -1) => Play(name);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { Advance(); return new AnimatorStateInfo { state = State, normalizedTime = stateTime, length = 1 }; }
        public void SetBool(string n, bool v) { parameters[n] = v; Advance(); }
        public void SetFloat(string n, float v) { parameters[n] = v; Advance(); }
        public void SetFloat(string n, float v, float damp, float dt) { parameters[n] = v; Advance(); }
        public void SetInteger(string n, int v) { parameters[n] = v; Advance(); }
        public void SetTrigger(string n) { triggers.Add(n); Advance(); }
        public void ResetTrigger(string n) { triggers.Remove(n); }
        public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && (bool)v;
        public float GetFloat(string n) => parameters.TryGetValue(n, out object v) ? (float)v : 0;
        public int GetInteger(string n) => parameters.TryGetValue(n, out object v) ? (int)v : 0;
        public void Rebind() { state = null; }
        public void Update(float dt) { stateTime += dt * speed; Advance(); }

        void Advance()
        {
            for (int guard = 0; guard < 8; guard++)
            {
                Transition t = transitions.FirstOrDefault(x => (x.from == null || x.from == State) && x.to != State && Holds(x));
                if (t == null) return;
                if (t.parameter != null) triggers.Remove(t.parameter);
                state = t.to; stateTime = 0;
            }
        }
        bool Holds(Transition t)
        {
            if (t.parameter == null) return stateTime >= t.after;
            if (triggers.Contains(t.parameter)) return true;
            return parameters.TryGetValue(t.parameter, out object v) && Equals(v, t.value);
        }
    }
    public class AsyncOperation : YieldInstruction
    {
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }
}
