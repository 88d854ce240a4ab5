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
        public float farClipPlane = 1000f;
        public Color backgroundColor;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public Ray ScreenPointToRay(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height, tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
    }

    public class AudioClip : Object { public float length = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>Sounds this source started, for the host to show.</summary>
        public int timesPlayed;
        public void Play() { isPlaying = true; timesPlayed++; }
        public void Stop() { isPlaying = false; }
        internal override void OnEnabledByEngine() { if (playOnAwake && clip != null && !isPlaying) Play(); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool playOnAwake = true;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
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
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material m) { color = m.color; mainTexture = m.mainTexture; }
        public void SetFloat(string n, float f) { props[n] = f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        public Material sharedMaterial;
        public Material material { get { return m_Material ?? (m_Material = sharedMaterial == null ? new Material() : new Material(sharedMaterial)); } set { m_Material = value; } }
    }
    public class SkinnedMeshRenderer : Renderer
    {
    }
    public class LineRenderer : Renderer
    {
        readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
        public void SetPosition(int i, Vector3 p) { points[i] = p; }
        public Vector3 GetPosition(int i) => points.TryGetValue(i, out Vector3 p) ? p : Vector3.zero;
    }

    public class MeshFilter : Component { }

    public class Light : Behaviour { }

    public class Projector : Behaviour
    {
        public float orthographicSize = 1;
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

        string State => state ?? (state = startState);
        public void Play(string name, int layer = -1, float normalizedTime = 0) { state = name; stateTime = 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { Advance(); return new AnimatorStateInfo { state = State, normalizedTime = stateTime, length = 1 }; }
        public void SetBool(string n, bool v) { parameters[n] = v; Advance(); }
        public void SetFloat(string n, float v) { parameters[n] = v; Advance(); }
        public void SetInteger(string n, int v) { parameters[n] = v; Advance(); }
        public bool GetBool(string n) => parameters.TryGetValue(n, out object v) && (bool)v;
        public int GetInteger(string n) => parameters.TryGetValue(n, out object v) ? (int)v : 0;
        public void Update(float dt) { stateTime += dt * speed; Advance(); }

        void Advance()
        {
            for (int guard = 0; guard < 8; guard++)
            {
                Transition t = transitions.FirstOrDefault(x => (x.from == null || x.from == State) && x.to != State && Holds(x));
                if (t == null) return;
                state = t.to; stateTime = 0;
            }
        }
        bool Holds(Transition t)
        {
            if (t.parameter == null) return stateTime >= t.after;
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
