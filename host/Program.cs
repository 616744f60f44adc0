// The host: the stand-in for the Unity player. It builds the scenes, runs time, hands typed input to
// the scripts' handlers and prints what the screen would show (shared/DESIGN.md, "The host").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads the option pairs, fixes the culture, packs the database and loads Start, then hands
    /// each input line to Commands until "quit", the end of input, or a quit the game requested.
    /// </summary>
    public static int Main(string[] args)
    {
        // Options are read in pairs, so an unknown option skips the word after it and a last word
        // with no value is ignored; for example "--seed 7 --save out" seeds the random generator
        // with 7 and saves under the full path of "out".
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--save")
            {
                Application.persistentDataPath = Path.GetFullPath(args[i + 1]);
            }
            else if (args[i] == "--seed")
            {
                // A seed that is not a whole number throws FormatException here, before any scene
                // is loaded, and the program stops.
                UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
        }
        // As the Unity player: the invariant culture for the game's numbers, the system's language kept for the UI.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        // The save folder has to exist before the first scene loads; CreateDirectory leaves an
        // existing folder as it is.
        Directory.CreateDirectory(Application.persistentDataPath);
        // Packs the database before any scene is built, so Data8.db is in place under the data
        // folder.
        Scenes.Pack();
        Commands commands = new Commands(Console.Out);
        commands.LoadScene("Start");
        string line;
        // The quit flag is checked before the next read, so a quit requested by the last command
        // ends the loop without waiting for more input; ReadLine gives null at the end of input.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Leading and trailing spaces are trimmed first, so " quit " also ends the loop; this
            // word never reaches Commands.Run.
            if (line.Trim() == "quit")
            {
                break;
            }
            commands.Run(line);
        }
        return 0;
    }
}

// Reads one command and prints what it changed on screen.
public class Commands
{
    readonly TextWriter output;
    /// <summary>
    /// The display state of each scene object at the last snapshot; PrintChanges compares the
    /// screen against it, and Loaded and Run replace it.
    /// </summary>
    Dictionary<GameObject, string[]> before = new Dictionary<GameObject, string[]>();
    /// <summary>
    /// The language last printed, taken when Commands is built, so a language change prints once
    /// and not again until it changes once more.
    /// </summary>
    string language = SetLanguage.Current;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    public void LoadScene(string name)
    {
        // An error while building is printed, and Loaded still runs, so the scene header and
        // whatever the scene did build are shown anyway.
        Guard(() => Scenes.Load(name));
        Loaded(name);
    }

    /// <summary>
    /// Pending Starts run first, then the header prints and the snapshot is taken, so the next
    /// command reports only its own changes against the scene as shown here.
    /// </summary>
    void Loaded(string name)
    {
        RunStarts();
        output.WriteLine("scene " + name);
        before = Snapshot();
        Show();
        PrintLanguage();
        // What the scene held hidden and its scripts showed as they started.
        foreach (GameObject go in Scenes.Hidden.Where(g => g.InScene && g.activeSelf))
        {
            output.WriteLine(Display.Name(go) + " on");
        }
    }

    public void Run(string line)
    {
        // A blank line yields no words and returns before any snapshot, so nothing prints.
        List<string> words = Split(line);
        if (words.Count == 0)
        {
            return;
        }
        before = Snapshot();
        Guard(() => Execute(words));
        // Objects the command created or activated get their Start before changes print, so what
        // those Starts change shows in this command's output.
        RunStarts();
        PrintChanges();
        // The request is read before Follow clears it; if Follow throws, the error prints and next
        // keeps this name, so Loaded still prints the scene.
        string next = UnityEngine.SceneManagement.SceneManager.requested;
        Guard(() => next = Scenes.Follow());
        // Follow marks a scene the build lacks with the prefix "missing ", eight characters, which
        // Substring(8) removes: "missing Foo" prints as scene Foo.
        if (next != null && next.StartsWith("missing "))
        {
            output.WriteLine("scene " + next.Substring(8) + " couldn't be loaded: it is not in the build");
        }
        else if (next != null)
        {
            Loaded(next);
        }
    }

    // Runs one step; an exception is printed as one error line, as Unity logs it, and the game goes on.
    bool Guard(Action step)
    {
        try
        {
            step();
            return true;
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            output.WriteLine("error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
        }
        return false;
    }

    // As Unity: an exception in one Start is logged and the other Starts still run.
    void RunStarts()
    {
        // Each failed pass prints its error and the loop tries again; it ends only when
        // Clock.RunStarts completes one pass without throwing.
        while (!Guard(Clock.RunStarts))
        {
        }
    }

    /// <summary>
    /// A missing word makes w[1] and the like throw ArgumentOutOfRangeException, and a number that
    /// does not parse throws FormatException; Guard prints either and the command has no further
    /// effect.
    /// </summary>
    void Execute(List<string> w)
    {
        switch (w[0])
        {
            case "call":
                Call(w[1], w.Skip(2).ToList());
                break;
            case "set":
                Set(Object(w[1]), w[2]);
                break;
            case "click":
                Click(w[1], w[2]);
                break;
            case "dblclick":
                // A double click reaches the scripts through OnGUI: the mouse position and a
                // two-click mouse event are set, every active scene object gets OnGUI, then the
                // event is cleared so later OnGUI calls see no event.
                Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
                Event.current = new Event { isMouse = true, clickCount = 2 };
                foreach (GameObject go in GameObject.SceneObjects().Where(g => g.activeInHierarchy && g.InScene))
                {
                    go.SendMessage("OnGUI");
                }
                Event.current = null;
                break;
            case "drag":
                EvenMapUnit unit = Scenes.Get<EvenMapUnit>();
                // A drag is a press at the first point and a drag to the second; no release is
                // sent.
                Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
                unit.OnMouseDown();
                Input.mousePosition = new Vector3(float.Parse(w[3]), float.Parse(w[4]), 0);
                unit.OnMouseDrag();
                break;
            case "press":
                GameObject pressed = Object(w[1]);
                // Only an object on screen can be pressed, as for a person at the screen.
                if (!pressed.activeInHierarchy)
                {
                    throw new ArgumentException(w[1] + " is not on screen");
                }
                EventTrigger trigger = pressed.GetComponent<EventTrigger>() ?? throw new ArgumentException("no button " + w[1]);
                // Every PointerClick entry is invoked in order; the list is copied first, so a
                // callback that changes the triggers cannot break the loop.
                foreach (EventTrigger.Entry e in trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerClick).ToList())
                {
                    e.callback.Invoke(new BaseEventData());
                }
                break;
            case "wait":
                if (w.Count > 1)
                {
                    // Time advances by the given seconds, but the predicate stops it as soon as
                    // the game requests a scene, so the load is followed straight after this
                    // command.
                    Clock.Advance(float.Parse(w[1]), () => UnityEngine.SceneManagement.SceneManager.requested != null);
                }
                else
                {
                    Clock.RunUntilIdle(60);
                }
                break;
            case "show":
                // "show" reprints the whole screen, including the controls that show nothing of
                // their own.
                Show(true);
                break;
            default:
                throw new ArgumentException("unknown command " + w[0]);
        }
    }

    void Call(string target, List<string> args)
    {
        int dot = target.LastIndexOf('.');
        // The script type is everything before the last dot, matched by its simple name; a target
        // with no dot or starting with a dot finds no script. For "GOR.x" the script is GOR and
        // the method x.
        Component c = dot > 0 ? Scenes.Get(target.Substring(0, dot)) : null;
        if (c == null)
        {
            throw new ArgumentException("no " + target.Substring(0, Math.Max(dot, 0)) + " in this scene");
        }
        string name = target.Substring(dot + 1);
        MethodInfo m = null;
        // Searches from the script's own type up through its base types, private methods included,
        // taking the first method with the right name and number of parameters; a method on the
        // derived type is found before one on a base type.
        for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
        {
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Count);
        }
        if (m == null)
        {
            throw new ArgumentException("no method " + target + " taking " + args.Count + " arguments");
        }
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            values[i] = Convert(args[i], ps[i].ParameterType);
        }
        object result = m.Invoke(c, values);
        // A method returning nothing prints nothing; any other prints "-> " and its result, which
        // for null is just "-> ".
        if (m.ReturnType != typeof(void))
        {
            output.WriteLine("-> " + result);
        }
    }

    /// <summary>
    /// One word becomes a parameter value: an object by its display name, "x,y" as a vector with z
    /// = 0 (so "3.5,2" gives (3.5, 2, 0)), an enum by its name, "null" or "-" as null for a
    /// reference type, and anything else through ChangeType in the invariant culture.
    /// </summary>
    object Convert(string s, Type t)
    {
        if (t == typeof(GameObject))
        {
            return Object(s);
        }
        if (t == typeof(Vector2) || t == typeof(Vector3))
        {
            string[] xy = s.Split(',');
            Vector3 v = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
            return t == typeof(Vector2) ? (object)(Vector2)v : v;
        }
        if (t.IsEnum)
        {
            return Enum.Parse(t, s);
        }
        // A string parameter given "null" or "-" receives null, so neither text can be passed
        // literally.
        if (!t.IsValueType && (s == "null" || s == "-"))
        {
            return null;
        }
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    static GameObject Object(string name)
    {
        // Scenes.Find prefers an active object of that name and otherwise returns an inactive one.
        return Scenes.Find(name) ?? throw new ArgumentException("no object " + name);
    }

    // A person changing a control: Dropdown by option text, InputField/Text text, Toggle, Slider.
    static void Set(GameObject go, string value)
    {
        if (go.GetComponent<Dropdown>() is Dropdown d)
        {
            // The option must match its text exactly; the index of the first match is selected.
            int index = d.options.FindIndex(o => o.text == value);
            if (index < 0)
            {
                throw new ArgumentException("no option " + value);
            }
            d.value = index;
        }
        else if (go.GetComponent<InputField>() is InputField f)
        {
            f.text = value;
        }
        else if (go.GetComponent<Text>() is Text text)
        {
            text.text = value;
        }
        else if (go.GetComponent<Toggle>() is Toggle toggle)
        {
            // bool.Parse takes "true" or "false", in any case; any other text throws
            // FormatException.
            toggle.isOn = bool.Parse(value);
        }
        else if (go.GetComponent<Slider>() is Slider slider)
        {
            slider.value = float.Parse(value);
        }
        else
        {
            throw new ArgumentException(Display.Name(go) + " is no control");
        }
    }

    // A click released on a map icon: OnMouseUp of its collider child.
    static void Click(string kind, string id)
    {
        // The scripts show this full-screen collider over the map while a panel or an order is up.
        if (Scenes.Get<GOR>().goColFullScreen.activeInHierarchy)
        {
            throw new ArgumentException("the map is covered by GOR.goColFullScreen");
        }
        // Kind is "city" or "army"; any other kind finds nothing and throws. The first active icon
        // named id whose child holds the matching script gets OnMouseUp, in map-unit order.
        foreach (GameObject unit in Scenes.Get<MAP>().go_mapUnit)
        {
            for (int i = 0; i < unit.transform.childCount; i++)
            {
                GameObject icon = unit.transform.GetChild(i).gameObject;
                // Hidden icons are skipped, so an icon with the same name that is on screen can
                // still be found further on.
                if (icon.name != id || !icon.activeInHierarchy)
                {
                    continue;
                }
                for (int j = 0; j < icon.transform.childCount; j++)
                {
                    GameObject child = icon.transform.GetChild(j).gameObject;
                    if (kind == "city" && child.GetComponent<EvenBuild>() is EvenBuild b)
                    {
                        b.OnMouseUp();
                        return;
                    }
                    if (kind == "army" && child.GetComponent<EvenArmy>() is EvenArmy a)
                    {
                        a.OnMouseUp();
                        return;
                    }
                }
            }
        }
        throw new ArgumentException("no " + kind + " " + id + " on the visible map");
    }

    /// <summary>
    /// Splits on whitespace; a word opened by a double quote runs to the next quote, spaces
    /// included, or to the end of the line when there is none. For example set X "New York" gives
    /// three words, "" gives an empty word, and a"b stays one word with its quote.
    /// </summary>
    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i]))
            {
                i++;
            }
            else if (line[i] == '"')
            {
                int end = line.IndexOf('"', i + 1);
                end = end < 0 ? line.Length : end;
                words.Add(line.Substring(i + 1, end - i - 1));
                // After a closing quote the next character starts a new word, even if it is not a
                // space.
                i = end + 1;
            }
            else
            {
                int end = i;
                while (end < line.Length && !char.IsWhiteSpace(line[end]))
                {
                    end++;
                }
                words.Add(line.Substring(i, end - i));
                i = end;
            }
        }
        return words;
    }

    /// <summary>
    /// Only objects in the current scene are recorded, keyed by the object itself, so an object
    /// keeps its entry while it is renamed or moved.
    /// </summary>
    static Dictionary<GameObject, string[]> Snapshot()
    {
        Dictionary<GameObject, string[]> s = new Dictionary<GameObject, string[]>();
        foreach (GameObject go in GameObject.SceneObjects())
        {
            if (go.InScene)
            {
                s[go] = Display.State(go);
            }
        }
        return s;
    }

    // The language I2 Localization took (SetLanguage.ApplyLanguage), when it changed.
    void PrintLanguage()
    {
        if (SetLanguage.Current != language)
        {
            language = SetLanguage.Current;
            output.WriteLine("language " + language);
        }
    }

    void PrintChanges()
    {
        PrintLanguage();
        // An object not in the last snapshot is compared against all-null fields.
        string[] none = new string[Display.Fields];
        foreach (KeyValuePair<GameObject, string[]> kv in Snapshot())
        {
            string[] old = before.TryGetValue(kv.Key, out string[] o) ? o : none;
            string name = Display.Name(kv.Key);
            string[] now = kv.Value;
            Transform parent = kv.Key.transform.parent;
            // Of a group of new objects, only the one whose parent was already there reports on or
            // off; its new children stay quiet.
            bool partOfNew = old == none && parent != null && !before.ContainsKey(parent.gameObject);
            // A missing old state counts as off, so a new active object prints "on" and a new
            // inactive one prints nothing.
            if (now[0] != (old[0] ?? "off") && !partOfNew)
            {
                output.WriteLine(name + " " + now[0]);
            }
            for (int i = 1; i < Display.Fields; i++)
            {
                // A field that had no value prints when it gains one, except an empty text or a
                // first colour or sound, so new objects don't flood the output; any other change
                // prints, including a text that becomes empty.
                if (now[i] != old[i] && !(old[i] == null && (now[i] == string.Empty || i >= 3)))
                {
                    output.WriteLine(name + Display.Format(i, now[i]));
                }
            }
        }
        // Objects no longer in the scene that were on at the last snapshot print "off"; objects
        // that were already off print nothing.
        foreach (KeyValuePair<GameObject, string[]> kv in before)
        {
            if (!kv.Key.InScene && kv.Value[0] == "on")
            {
                output.WriteLine(Display.Name(kv.Key) + " off");
            }
        }
    }

    // The whole screen: every active object's texts and pictures, and the script fields' objects shown.
    public void Show(bool controls = false)
    {
        foreach (GameObject go in GameObject.SceneObjects())
        {
            if (!go.InScene || !go.activeInHierarchy)
            {
                continue;
            }
            string[] state = Display.State(go);
            for (int i = 1; i <= 2; i++)
            {
                if (!string.IsNullOrEmpty(state[i]))
                {
                    output.WriteLine(Display.Name(go) + Display.Format(i, state[i]));
                }
            }
            // A control or panel of its own (a field of a script) that shows no text: it is on screen.
            if (controls && state[1] == null && state[2] == null && state[3] == null && state[4] == null && go.transform.parent?.parent == null && go.name.Contains('.'))
            {
                output.WriteLine(Display.Name(go) + " on");
            }
        }
    }
}

// How the host names and reads an object on screen.
public static class Display
{
    /// <summary>
    /// The number of entries in a state: 0 on or off, 1 text, 2 picture, 3 colour, 4 sound.
    /// </summary>
    public const int Fields = 5;

    /// <summary>
    /// An unnamed child is named by its parent and its index, recursing through unnamed parents:
    /// the third unnamed child of "A" is "A[2]". An unnamed root keeps its empty name.
    /// </summary>
    public static string Name(GameObject go)
    {
        if (!string.IsNullOrEmpty(go.name) || go.transform.parent == null)
        {
            return go.name;
        }
        Transform p = go.transform.parent;
        int index = 0;
        while (p.GetChild(index) != go.transform)
        {
            index++;
        }
        return Name(p.gameObject) + "[" + index + "]";
    }

    // on|off, text, picture, colour, sound.
    public static string[] State(GameObject go)
    {
        string[] s = new string[Fields];
        s[0] = go.activeSelf ? "on" : "off";
        // The first text source found wins: Text, TextMesh, InputField, then the Dropdown's
        // caption; null when none is present.
        s[1] = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text ?? go.GetComponent<InputField>()?.text
            ?? go.GetComponent<Dropdown>()?.captionText.text;
        Sprite sprite = go.GetComponent<Image>()?.sprite ?? go.GetComponent<SpriteRenderer>()?.sprite;
        s[2] = sprite?.name;
        // A SpriteRenderer's colour comes first; otherwise a Graphic's colour, except a Text's, so
        // a text's colour change is never reported.
        Color? color = go.GetComponent<SpriteRenderer>()?.color ?? (go.GetComponent<Graphic>() is Graphic g && !(g is Text) ? g.color : (Color?)null);
        s[3] = color?.ToString();
        AudioSource audio = go.GetComponent<AudioSource>();
        s[4] = audio == null ? null : audio.isPlaying ? "playing" : "stopped";
        return s;
    }

    public static string Format(int field, string value)
    {
        switch (field)
        {
            case 1:
                // Text prints in quotes with real line breaks written as \n, so "a" newline "b"
                // prints as = "a\nb"; a picture prints in angle brackets, for example = <flag 3>.
                return " = \"" + (value ?? string.Empty).Replace("\n", "\\n") + "\"";
            case 2:
                return " = <" + value + ">";
            case 3:
                return " colour " + value;
            default:
                return " " + value;
        }
    }
}
