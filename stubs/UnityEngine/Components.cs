// Stand-in for the Unity engine's rendering, sound and animation components and assets: they
// keep the values the game's scripts set and read. Animator keeps parameters and its state, with
// the transitions a scene gives it; AudioSource keeps whether it plays.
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
            // The ray starts at the camera's position, while Unity's starts on the near clip
            // plane; the direction leans from the forward axis by the vertical field of view,
            // widened by the screen's aspect.
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * tan * aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        /// <summary>How many sounds this source started.</summary>
        public int timesPlayed;
        /// <summary>
        /// isPlaying stays true until Stop, as no clip actually runs; in Unity it turns false once
        /// a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; timesPlayed++; }
        public void Stop() { isPlaying = false; }
        internal override void OnEnabledByEngine() { if (playOnAwake && clip != null && !isPlaying) Play(); }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play, Stop and Emit do nothing here; in Unity they start, halt or spawn particles.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void Emit(int count) { }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public float rateOverTime { get { return ps.rateOverTime; } set { ps.rateOverTime = value; } }
        }
        internal float rateOverTime = 10;
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float simulationSpeed { get { return ps.simulationSpeed; } set { ps.simulationSpeed = value; } }
        }
        internal float simulationSpeed = 1;
    }

    public class Texture : Object { public int width = 1, height = 1; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply() { }
    }
    public enum TextureFormat { RGB24 }

    /// <summary>A blank placeholder for the game's art.</summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Ignores the texture, rect and pivot and gives a new blank sprite; Unity builds the
        /// sprite from that region of the texture.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite();
    }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public void SetFloat(string n, float f) { props[n] = f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_Material;
        public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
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
        /// <summary>
        /// Matches only the exact stored name; Unity's IsName also accepts the state's full path
        /// with its layer name.
        /// </summary>
        public bool IsName(string name) => state == name;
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
        public void Play(string name) { state = name; stateTime = 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { Advance(); return new AnimatorStateInfo { state = State }; }
        /// <summary>
        /// Each set moves the state at once through any transitions that now hold, so a read in the
        /// same frame sees the new state; Unity applies parameter changes at the animator's next
        /// update, and its transitions take time to blend.
        /// </summary>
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
