/*
 * Turns one typed line into an action on the live Unity scene: pressing buttons, setting sliders,
 * sending pointer events, toggling keys, moving the Player-tagged object, calling public script
 * methods through reflection, or printing the UI tree. Run is the single entry point. It sends
 * "wait" straight to Engine.Run and every other word through Do, and it prints any exception
 * instead of throwing it. Two static collections carry state between calls: held makes a second
 * key command on the same code release it, and touches lets drag know whether a touch is new and
 * tells release where to lift.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The typed commands: what the player's touches and keys, the inspector's events and the parts of the
/// game not in this code would do. Each command is followed by one frame.
/// </summary>
public static class Commands
{
    const string Help = @"commands (one a line, # starts a comment):
  click NAME             press an active button (name or Parent/Child path)
  set NAME VALUE         set a slider's value
  drag NAME X Y          touch (first time) and drag to X Y on that object
  release NAME           lift the touch from that object
  key KEYCODE            hold a key, or let it go (e.g. key UpArrow)
  goto NAME              move the player (tag Player) onto that object
  send NAME METHOD ARGS  call a public method of a script on that object
  wait SECONDS           run frames for that long
  look                   print texts, slider values, image fills, sound sources
  where NAME             print an object's position and rotation
  help                   this list";

    /// <summary>
    /// Invariant culture, so numbers parse and print with a dot whatever the machine's locale; Num,
    /// F and the Look position text all use it.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Keys currently down because of key commands; membership decides whether the next key command
    /// on that code holds it or releases it.
    /// </summary>
    static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
    /// <summary>
    /// Objects with a touch in progress, mapped to the last position dragged to; an entry lives
    /// from the first drag until release.
    /// </summary>
    static readonly Dictionary<GameObject, Vector2> touches = new Dictionary<GameObject, Vector2>();

    public static void Run(string line)
    {
        // A null separator array splits on any whitespace and RemoveEmptyEntries drops the gaps,
        // so "  click   Ok " gives ["click", "Ok"]; a blank line gives no words and returns
        // without running a frame.
        var args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (args.Length == 0) return;
        try
        {
            // The early return also skips the Engine.Frame call at the end, so "wait 2" only hands
            // 2f to Engine.Run.
            if (args[0] == "wait")
            {
                Need(args, 2);
                Engine.Run(Num(args[1]));
                return;
            }
            Do(args);
        }
        catch (Exception e)
        {
            // MethodInfo.Invoke in Send wraps a script's exception in TargetInvocationException;
            // unwrapping it prints the script's own exception type and message.
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // CommandException text is meant for the user and is printed as is; anything else,
            // such as a FormatException from bool.Parse, prints as "Error: FormatException: ...".
            Console.WriteLine(e is CommandException ? e.Message : "Error: " + e.GetType().Name + ": " + e.Message);
        }
        // Reached after success and after a caught error alike, so every non-wait command advances
        // the scene by one frame.
        Engine.Frame();
    }

    /// <summary>
    /// Marks input errors found by this command layer, as opposed to exceptions thrown by Unity or
    /// by game scripts.
    /// </summary>
    class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }

    /// <summary>
    /// a[0] is the command word. Each case checks its count with Need before indexing, so surplus
    /// words are ignored, except by send, which passes them on as arguments.
    /// </summary>
    static void Do(string[] a)
    {
        switch (a[0])
        {
            case "help":
                Console.WriteLine(Help);
                break;
            case "click":
            {
                Need(a, 2);
                // Find throws when nothing matches, so button is null only when the object exists
                // but has no Button. onClick is invoked directly, with no pointer events.
                var button = Find(a[1]).GetComponent<Button>();
                if (button == null) throw new CommandException(a[1] + " is not a button");
                if (!button.interactable) throw new CommandException(a[1] + " is not interactable");
                button.onClick.Invoke();
                break;
            }
            case "set":
            {
                Need(a, 3);
                var slider = Find(a[1]).GetComponent<Slider>();
                if (slider == null) throw new CommandException(a[1] + " is not a slider");
                // Setting the property makes the Slider clamp the value to its range and raise
                // onValueChanged when the value changes.
                slider.value = Num(a[2]);
                break;
            }
            case "drag":
            {
                Need(a, 4);
                var go = Find(a[1]);
                var pos = new Vector2(Num(a[2]), Num(a[3]));
                // Only the first drag on an object sends pointer-down. For example, "drag Joystick
                // 200 150" then "drag Joystick 250 150" sends down and drag, then drag alone.
                bool down = !touches.ContainsKey(go);
                // Only position is filled in; the other fields keep their defaults.
                var data = new PointerEventData { position = pos };
                // Stored before the handlers run, so a later release reports this point.
                touches[go] = pos;
                if (down)
                    foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
                foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
                break;
            }
            case "release":
            {
                Need(a, 2);
                var go = Find(a[1]);
                Vector2 last;
                // When the object was never dragged, TryGetValue leaves last at Vector2.zero, so
                // the pointer-up is still sent, at (0, 0).
                touches.TryGetValue(go, out last);
                touches.Remove(go);
                var data = new PointerEventData { position = last };
                foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
                break;
            }
            case "key":
            {
                Need(a, 2);
                KeyCode key;
                // Parsing ignores case, so "key uparrow" and "key UpArrow" name the same key.
                if (!Enum.TryParse(a[1], true, out key)) throw new CommandException("unknown key " + a[1]);
                // HashSet.Add returns false when the key is already present. The first "key Space"
                // adds it and holds; the second removes it and releases.
                bool hold = held.Add(key);
                if (!hold) held.Remove(key);
                Engine.SetKey(key, hold);
                Console.WriteLine(key + (hold ? " held" : " released"));
                break;
            }
            case "goto":
            {
                Need(a, 2);
                var target = Find(a[1]);
                // "g &&" uses Unity's bool conversion, so destroyed entries are skipped; the first
                // live, hierarchy-active object tagged Player is chosen.
                var player = Engine.Objects.FirstOrDefault(g => g && g.activeInHierarchy && g.CompareTag("Player"));
                if (player == null) throw new CommandException("no player (tag Player) in this scene");
                // Only the world position is copied; rotation is left unchanged.
                player.transform.position = target.transform.position;
                break;
            }
            case "send":
                Need(a, 3);
                // Words from the fourth onward become arguments, so "send X M 1 2" looks for M
                // with two parameters.
                Send(Find(a[1], true), a[2], a.Skip(3).ToArray());
                break;
            case "look":
                Look();
                break;
            case "where":
            {
                Need(a, 2);
                // Also reaches inactive objects by name; prints world position and Euler angles in
                // degrees.
                var t = Find(a[1], true).transform;
                Console.WriteLine(a[1] + " at " + t.position + " turned " + t.eulerAngles);
                break;
            }
            default:
                throw new CommandException("unknown command " + a[0] + " (try help)");
        }
    }

    /// <summary>
    /// count includes the command word, so Need(a, 3) for set means a name and a value.
    /// </summary>
    static void Need(string[] a, int count)
    {
        if (a.Length < count) throw new CommandException("too few arguments for " + a[0] + " (try help)");
    }

    static float Num(string s)
    {
        float f;
        // NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
        // whitespace, but not thousands separators; "1e2" gives 100.
        if (!float.TryParse(s, NumberStyles.Float, Inv, out f)) throw new CommandException("not a number: " + s);
        return f;
    }

    /// <summary>An active object by name or path; send also reaches inactive ones by name.</summary>
    static GameObject Find(string name, bool inactiveToo = false)
    {
        // GameObject.Find accepts a name or a Parent/Child path but sees only active objects. The
        // fallback compares the whole argument with each object's name, so only the first lookup
        // resolves a path.
        var go = GameObject.Find(name);
        if (go == null && inactiveToo) go = Engine.Objects.FirstOrDefault(g => g && g.name == name);
        if (go == null) throw new CommandException("no active object " + name);
        return go;
    }

    static void Send(GameObject go, string method, string[] args)
    {
        var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        foreach (var script in go.GetComponents<MonoBehaviour>())
        {
            // Scripts are tried in component order, and within a script the first public method,
            // inherited instance ones included, with that exact name and parameter count wins;
            // parameter types don't affect the choice.
            var m = script.GetType().GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            var ps = m.GetParameters();
            var values = new object[args.Length];
            // Every argument is converted before Invoke, so one bad argument throws and the method
            // is never called.
            for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
            // Static methods get a null target.
            var result = m.Invoke(m.IsStatic ? null : script, values);
            // Void methods print nothing; a null result prints "name -> " with nothing after it.
            if (m.ReturnType != typeof(void)) Console.WriteLine(method + " -> " + result);
            return;
        }
        // Reached when no script matches, including on objects with no MonoBehaviour at all.
        throw new CommandException("no public " + method + " with " + args.Length + " argument(s) on " + go.name);
    }

    static object Convert(string s, Type t)
    {
        // Checked first, so a string parameter receives null rather than the text "null";
        // value-type parameters never receive null.
        if (s == "null" && !t.IsValueType) return null;
        if (t == typeof(string)) return s;
        // Parsed as a float, then truncated toward zero: "2.9" gives 2 and "-2.9" gives -2.
        if (t == typeof(int)) return (int)Num(s);
        if (t == typeof(float)) return Num(s);
        // bool.Parse ignores case and throws FormatException for anything except true or false.
        if (t == typeof(bool)) return bool.Parse(s);
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(GameObject)) return Find(s, true);
        // The component comes from the object found by name and is null when that object lacks
        // one.
        if (typeof(Component).IsAssignableFrom(t)) return Find(s, true).GetComponent(t);
        throw new CommandException("can't pass " + s + " as " + t.Name);
    }

    /// <summary>Every active text, slider, filled image, moved UI element and sound source, by path.</summary>
    static void Look()
    {
        // Starts from live root objects whose own active flag is set. ToList takes a snapshot
        // before the walk begins.
        foreach (var root in Engine.Objects.Where(g => g && g.transform.parent == null && g.activeSelf).ToList())
            Look(root.transform, root.name);
    }

    static void Look(Transform t, string path)
    {
        // at holds the anchored position rounded to whole units, and only for RectTransforms away
        // from zero; (150.4, 149.6) gives " @ (150, 150)". Each branch that prints it clears it,
        // so the position appears once per object.
        var rect = t as RectTransform;
        var at = rect != null && rect.anchoredPosition != Vector2.zero
            ? " @ (" + rect.anchoredPosition.x.ToString("0", Inv) + ", " + rect.anchoredPosition.y.ToString("0", Inv) + ")" : "";
        var button = t.GetComponent<Button>();
        var text = t.GetComponent<Text>();
        var parent = t.parent;
        if (button != null)
        {
            // The caption is the first child's Text when that child is active; otherwise the
            // object's own name goes in the brackets.
            var caption = t.childCount > 0 && t.GetChild(0).gameObject.activeSelf ? t.GetChild(0).GetComponent<Text>() : null;
            Console.WriteLine(path + ": [" + (caption != null ? caption.text : t.name) + "]" + (button.interactable ? "" : " (not interactable)") + at);
            at = "";
        }
        else if (text != null && !(parent != null && parent.GetComponent<Button>() != null && parent.GetChild(0) == t))
        {
            Console.WriteLine(path + ": " + text.text + at);
            at = "";
        }
        var slider = t.GetComponent<Slider>();
        if (slider != null) Console.WriteLine(path + ": " + F(slider.value) + at);
        var image = t.GetComponent<Image>();
        // A button's own image is skipped. Other images are listed when they are of the Filled
        // type or filled below 1; a threat bar at 0 prints "fill 0.00".
        if (image != null && button == null && (image.type == Image.Type.Filled || image.fillAmount < 1)) Console.WriteLine(path + ": fill " + F(image.fillAmount) + at);
        else if (slider == null && at != "") Console.WriteLine(path + at);
        var audio = t.GetComponent<AudioSource>();
        if (audio != null) Console.WriteLine(path + ": sound volume " + F(audio.volume) + (audio.mute ? " muted" : "") + (audio.isPlaying ? " playing" : audio.lastPlayed != null ? " played " + audio.lastPlayed.name : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            // Children whose own active flag is off are skipped along with their whole subtree.
            // Paths are built with "/", the same form GameObject.Find accepts.
            if (child.gameObject.activeSelf) Look(child, path + "/" + child.name);
        }
    }

    static string F(float f)
    {
        // Two decimals, so 0.5 prints as "0.50".
        return f.ToString("0.00", Inv);
    }
}
