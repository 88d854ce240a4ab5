// Stand-in for the Unity engine's Input and SceneManager: input is what the host sets for a frame;
// scenes are built by the host's registered builders when they are loaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape, LeftArrow, RightArrow, UpArrow, DownArrow, A, D, K, L, O, P, Q, S, W, F1, F2, F3, F5, F6, F9, F10 }
    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Set by the host for the coming frame.</summary>
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int i) => touches[i];
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool GetKey(KeyCode k) => keysDown.Contains(k);
        public static bool GetMouseButton(int b) => mouseHeld[b];
        public static bool GetMouseButtonDown(int b) => mouseDown[b];
        public static bool GetMouseButtonUp(int b) => mouseUp[b];
        /// <summary>The engine's default axes: Horizontal from the left and right arrows (A, D),
        /// Vertical from the up and down arrows (W, S).</summary>
        public static float GetAxis(string name)
        {
            if (name == "Horizontal") return Pressed(KeyCode.RightArrow, KeyCode.D) - Pressed(KeyCode.LeftArrow, KeyCode.A);
            if (name == "Vertical") return Pressed(KeyCode.UpArrow, KeyCode.W) - Pressed(KeyCode.DownArrow, KeyCode.S);
            return 0;
        }
        static float Pressed(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;

        /// <summary>Called by the host after a frame: one-frame presses end.</summary>
        public static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
        }
        internal static void Clear()
        {
            EndFrame(); Array.Clear(mouseHeld, 0, 3); touches = new Touch[0];
            acceleration = Vector3.zero;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>The host's scenes in build order, each built in code when it is loaded.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static (int index, AsyncOperation op)? pending;
        static AsyncOperation asyncOp;
        static int asyncIndex;

        public static Scene GetActiveScene() => active;

        static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string name) => LoadScene(IndexOf(name));
        public static void LoadScene(int index) { pending = (index, null); }

        /// <summary>Progress rises over frames to 0.9; the scene loads once activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(IndexOf(name));
        public static AsyncOperation LoadSceneAsync(int index)
        {
            asyncOp = new AsyncOperation();
            asyncIndex = index;
            return asyncOp;
        }

        internal static void Reset() { pending = null; asyncOp = null; active = default(Scene); }

        internal static void LoadPending()
        {
            if (asyncOp != null && pending == null)
            {
                asyncOp.progress = Math.Min(0.9f, asyncOp.progress + 0.1f);
                if (asyncOp.progress >= 0.9f && asyncOp.allowSceneActivation) { pending = (asyncIndex, asyncOp); asyncOp = null; }
            }
            if (pending == null) return;
            var (index, op) = pending.Value;
            pending = null;
            Load(index);
            if (op != null) { op.progress = 1; op.isDone = true; }
        }

        /// <summary>Destroys the scene's objects but those kept on load, and builds the scene.</summary>
        public static void Load(int index)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad) Engine.DestroyNow(go);
            Engine.pendingDestroys.RemoveAll(d => d.obj.destroyed);
            active = new Scene { name = scenes[index].name };
            Engine.loading = true;
            try { scenes[index].build(); }
            finally { Engine.AwakenAll(); }
        }
    }
}
