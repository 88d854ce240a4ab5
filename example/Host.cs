/*
 * Runs a code-built game without a player. The constructor resets the engine, registers and loads
 * a scene, and runs one frame. After that, every action moves time only through Step, one fixed
 * frame at a time. Tap, Press, Move, Release and Key fake pointer, touch and key input: they write
 * Input state and call handler interfaces on the named object's own components. Run reads text
 * commands and sends each to these methods. After each command it prints the visible text and
 * panels that changed, comparing against the snapshot kept in lastScreen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine host's part: registers the scenes, loads scene 0 and runs frames, and turns typed
/// commands into input: tap NAME, drag NAME DX DY, key KEY, tilt X Y, wait SECONDS, show, quit.
/// </summary>
public class Host
{
    /// <summary>Real seconds a frame.</summary>
    public const float Frame = 1f / 30f;
    /// <summary>
    /// Receives scene names, usage text and screen changes; with no writer given, everything goes
    /// to TextWriter.Null and is discarded.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// The screen snapshot taken after the last command, keyed by object path; PrintChanges
    /// compares against it and then replaces it.
    /// </summary>
    Dictionary<string, string> lastScreen = new Dictionary<string, string>();

    public Host(TextWriter output = null, int startScene = 0)
    {
        this.output = output ?? TextWriter.Null;
        Engine.Reset();
        Scenes.Register();
        SceneManager.Load(startScene);
        // One frame runs before the snapshot, so the first report lists only what commands change,
        // not what the first frame sets up.
        Step();
        lastScreen = Screen();
    }

    public void Step()
    {
        // Every Host action advances time here, so the engine step and Input.EndFrame always run
        // as a pair and in this order. Input written before a call is in place while Engine.Step
        // runs.
        Engine.Step(Frame);
        Input.EndFrame();
    }

    public void Wait(float seconds)
    {
        // Runs whole frames while under the target; the 1e-4 slack stops float drift from adding a
        // frame. For wait 0.1, t is 0, 0.033, 0.067 and then about 0.1, which is not below 0.0999,
        // so three frames run. Zero or negative seconds run none.
        for (float t = 0; t < seconds - 1e-4f; t += Frame) Step();
    }

    /// <summary>The first active object so named, searched through the whole scene.</summary>
    public static GameObject Find(string name) =>
        Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

    static void Send<T>(GameObject go, Action<T> call) where T : class
    {
        // Only components on this object itself get the event, not its children or parents. The
        // handler is reached by interface, with no hit test against the screen position.
        foreach (T h in go.GetComponents<Component>().OfType<T>())
        {
            // Each handler runs on its own: an exception is logged and the remaining handlers
            // still get the event.
            try { call(h); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }
    }

    /// <summary>A tap on the object: pointer down, up and click, then a frame.</summary>
    public bool Tap(string name)
    {
        GameObject go = Find(name);
        if (go == null) return false;
        var e = new PointerEventData { position = Centre(go) };
        Input.mousePosition = e.position;
        Input.mouseDown[0] = Input.mouseHeld[0] = true;
        Input.touches = new[] { new Touch { fingerId = 0, position = e.position, phase = TouchPhase.Began } };
        Send<IPointerDownHandler>(go, h => h.OnPointerDown(e));
        // The down frame runs with the mouse held and a Began touch; a tap takes two frames in
        // all.
        Step();
        Input.mouseHeld[0] = false;
        Input.mouseUp[0] = true;
        Input.touches = new[] { new Touch { fingerId = 0, position = e.position, phase = TouchPhase.Ended } };
        Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
        Send<IPointerClickHandler>(go, h => h.OnPointerClick(e));
        Step();
        // The touch list is emptied after the up frame, so later frames see no finger.
        Input.touches = new Touch[0];
        return true;
    }

    /// <summary>
    /// State of the one touch shared by Press, Move and Release. Move and Release need a successful
    /// Press first, and each Press replaces this state.
    /// </summary>
    GameObject pressed;
    PointerEventData pointer;

    /// <summary>A touch that goes down on the object, moves by DX, DY over a few frames, and lifts.</summary>
    public bool Drag(string name, float dx, float dy, int frames = 6)
    {
        if (!Press(name)) return false;
        // Splits the distance evenly: dragging 120 over 6 frames moves 20 a frame. The default
        // takes 8 frames: Press, six moves, Release. With frames 0 no move runs and the touch
        // lifts where it began.
        for (int i = 0; i < frames; i++) Move(dx / frames, dy / frames);
        Release();
        return true;
    }

    /// <summary>A touch goes down on the object and a frame runs.</summary>
    public bool Press(string name)
    {
        pressed = Find(name);
        if (pressed == null) return false;
        Vector2 start = Centre(pressed);
        pointer = new PointerEventData { position = start };
        Input.mousePosition = start;
        Input.mouseDown[0] = Input.mouseHeld[0] = true;
        Input.touches = new[] { new Touch { fingerId = 0, position = start, phase = TouchPhase.Began } };
        Send<IPointerDownHandler>(pressed, h => h.OnPointerDown(pointer));
        Step();
        // Drag begins only after the down frame has run.
        Send<IBeginDragHandler>(pressed, h => h.OnBeginDrag(pointer));
        return true;
    }

    /// <summary>The pressed touch moves by DX, DY for a frame.</summary>
    public void Move(float dx, float dy)
    {
        Vector2 step = new Vector2(dx, dy);
        // Position accumulates across moves, while delta holds only this frame's step.
        pointer.position += step;
        pointer.delta = step;
        Input.mousePosition = pointer.position;
        Input.touches = new[] { new Touch { fingerId = 0, position = pointer.position, phase = TouchPhase.Moved } };
        Send<IDragHandler>(pressed, h => h.OnDrag(pointer));
        Step();
    }

    /// <summary>The pressed touch lifts, and a frame runs.</summary>
    public void Release()
    {
        // Unlike Tap, no click is sent; end-drag comes before pointer-up.
        pointer.delta = Vector2.zero;
        Input.mouseHeld[0] = false;
        Input.mouseUp[0] = true;
        Input.touches = new[] { new Touch { fingerId = 0, position = pointer.position, phase = TouchPhase.Ended } };
        Send<IEndDragHandler>(pressed, h => h.OnEndDrag(pointer));
        Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(pointer));
        Step();
        Input.touches = new Touch[0];
    }

    public void Key(KeyCode k)
    {
        // The key stays in keysDown for the one frame that Step runs.
        Input.keysDown.Add(k);
        Step();
    }

    /// <summary>
    /// Screen centre plus the object's world position: on an 800 by 600 screen, an object at (10,
    /// -20) maps to (410, 280).
    /// </summary>
    static Vector2 Centre(GameObject go) => new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f) + (Vector2)go.transform.position;

    /// <summary>The text of every active Text and the active panels, by object name.</summary>
    public static Dictionary<string, string> Screen()
    {
        var shown = new Dictionary<string, string>();
        foreach (GameObject go in Engine.objects)
        {
            // Skips objects that are inactive themselves or sit under an inactive parent.
            if (!go.activeInHierarchy) continue;
            Text t = go.GetComponent<Text>();
            // An enabled Text wins. Otherwise, an object with children, no Graphic and a
            // panel-style name shows as "(panel)". Keys are full paths, so equal names under
            // different parents stay apart.
            if (t != null && t.enabled) shown[Path(go)] = t.text;
            else if (go.transform.childCount > 0 && go.GetComponent<Graphic>() == null && IsPanel(go.name)) shown[Path(go)] = "(panel)";
        }
        return shown;
    }

    static bool IsPanel(string n) => n.EndsWith("UI") || n.EndsWith("Screen") || n.EndsWith("Panel") || n.EndsWith("Menu");

    /// <summary>
    /// Walks up to the root: PlayButton under MainMenuUI under Canvas gives
    /// "Canvas/MainMenuUI/PlayButton".
    /// </summary>
    static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    void PrintChanges()
    {
        var now = Screen();
        foreach (var kv in now)
            if (!lastScreen.TryGetValue(kv.Key, out string was) || was != kv.Value) output.WriteLine("  " + kv.Key + ": " + kv.Value);
        foreach (string gone in lastScreen.Keys.Except(now.Keys)) output.WriteLine("  - " + gone);
        lastScreen = now;
    }

    /// <summary>Reads commands until quit or the end of the input.</summary>
    public void Run(TextReader input)
    {
        output.WriteLine("Scene " + SceneManager.GetActiveScene().name + ". Commands: tap NAME, drag NAME DX DY, key KEY, tilt X Y, wait SECONDS, show, quit");
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // Splitting drops empty words, so extra spaces are allowed. Command words match
            // case-sensitively, but key names ignore case.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            string scene = SceneManager.GetActiveScene().name;
            bool ok = true;
            // A known command with the wrong word count falls to default and prints the usage
            // line.
            switch (w[0])
            {
                case "quit": return;
                case "tap" when w.Length == 2: ok = Tap(w[1]); break;
                case "drag" when w.Length == 4: ok = Drag(w[1], Num(w[2]), Num(w[3])); break;
                case "key" when w.Length == 2 && Enum.TryParse(w[1], true, out KeyCode k): Key(k); break;
                case "tilt" when w.Length == 3: Input.acceleration = new Vector3(Num(w[1]), Num(w[2]), 0); Step(); break;
                case "wait" when w.Length == 2: Wait(Num(w[1])); break;
                case "show":
                    foreach (var kv in Screen().OrderBy(kv => kv.Key)) output.WriteLine("  " + kv.Key + ": " + kv.Value);
                    // show and the usage line skip the report below, so lastScreen stays as it
                    // was.
                    continue;
                default: output.WriteLine("? tap NAME | drag NAME DX DY | key KEY | tilt X Y | wait SECONDS | show | quit"); continue;
            }
            // Only tap and drag can set ok to false, and only when no active object has the name.
            if (!ok) output.WriteLine("no active object named " + w[1]);
            // Compares the active scene's name from before the command with the name now, to
            // report a switch.
            if (SceneManager.GetActiveScene().name != scene) output.WriteLine("Scene " + SceneManager.GetActiveScene().name);
            PrintChanges();
        }
    }

    /// <summary>
    /// InvariantCulture makes "0.5" parse the same under any system locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
