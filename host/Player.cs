// The host's player: runs the frames (1/30 s each) and turns typed commands into what a player
// does (pointer presses, swipes, keys) and what Unity's scene wiring calls (SendMessage).
// Tests drive the game through the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Pointer = UnityEngine.EventSystems.Pointer;

public class Player
{
    public const float FrameTime = 1f / 30f;
    bool m_Quit;

    public Player() { Scenes.Register(); }

    /// <summary>
    /// True after the quit command, or once the game has requested quitting through
    /// Application.s_QuitRequested; the command loop stops on it.
    /// </summary>
    public bool Quit { get { return m_Quit || Application.s_QuitRequested; } }

    public void Load(string scene)
    {
        SceneManager.LoadNow(scene);
        // One frame runs after loading, so the scene has run once before the first command.
        Frame();
    }

    public void Frame() { PlayerLoop.Step(FrameTime); }

    public void Wait(float seconds)
    {
        // The frame count is seconds divided by 1/30, rounded, with a minimum of one: wait 0.5
        // runs 15 frames and wait 0.01 runs 1.
        for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime)); i > 0; i--) Frame();
    }

    // A path is names from a scene root joined by "/"; null when nothing is there. Objects hidden
    // from the hierarchy (HideFlags.HideInHierarchy, e.g. SDKManager) are not reached, as in Unity.
    public GameObject Find(string path)
    {
        // Outer spaces and slashes are dropped: " /Canvas/Play/ " gives Canvas and Play.
        string[] parts = path.Trim().Trim('/').Split('/');
        // Active roots are tried first, and a root whose path fails falls through to the next root
        // of the same name, so duplicate root names are searched in turn.
        foreach (GameObject root in UnityEngine.Scene.s_Roots.ToArray().OrderBy(r => r.activeInHierarchy ? 0 : 1))
        {
            if (root.name != parts[0] || (root.hideFlags & HideFlags.HideInHierarchy) != 0) continue;
            Transform t = root.transform;
            for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    // A child by name; "name[n]" picks the n-th (from 0) of children sharing that name.
    static Transform Child(Transform t, string part)
    {
        Transform hit = t.FindExisting(part);
        int open = part.LastIndexOf('[');
        // An exact child name wins; only when none matches is a trailing [n] read. Item[2] gives
        // the third live child named Item, and an index past the end gives null.
        if (hit != null || open < 0 || !part.EndsWith("]") || !int.TryParse(part.Substring(open + 1, part.Length - open - 2), out int n)) return hit;
        string name = part.Substring(0, open);
        return t.m_Children.Where(c => c.gameObject.name == name && !c.m_Destroyed).ElementAtOrDefault(n);
    }

    GameObject Require(string path)
    {
        GameObject go = Find(path);
        // The message reaches the command loop, which prints it after a question mark.
        if (go == null) throw new ArgumentException("nothing at " + path);
        return go;
    }

    /// <summary>
    /// Press and release land in the same frame, then one frame runs.
    /// </summary>
    public void Click(string path) { GameObject go = Require(path); Pointer.Down(go); Pointer.Up(go); Frame(); }
    public void Down(string path) { Pointer.Down(Require(path)); Frame(); }
    public void Enter(string path) { Pointer.Enter(Require(path)); Frame(); }
    public void Up(string path) { Pointer.Up(Require(path)); Frame(); }

    public void Swipe(params string[] paths)
    {
        // All paths are resolved first, so a wrong one throws before any press; an empty list
        // throws at objects[0].
        GameObject[] objects = paths.Select(Require).ToArray();
        Pointer.Down(objects[0]);
        Frame();
        // Each entered object gets its own frame; with a single path, the press and release happen
        // on one object one frame apart.
        for (int i = 1; i < objects.Length; i++) { Pointer.Enter(objects[i]); Frame(); }
        Pointer.Up(objects[objects.Length - 1]);
        Frame();
    }

    public void Send(string path, string method, string arg = null)
    {
        Require(path).SendMessage(method, arg);
        Frame();
    }

    // What a player types into the InputField at path (onValueChanged as the text changes, then
    // onEndEdit), or the number the Slider at path is dragged to.
    public void Type(string path, string text)
    {
        GameObject go = Require(path);
        // A Slider takes the text as an invariant-culture number; an object with neither a Slider
        // nor an InputField only advances a frame.
        foreach (Slider slider in go.GetComponents<Slider>()) slider.value = float.Parse(text, CultureInfo.InvariantCulture);
        foreach (InputField field in go.GetComponents<InputField>()) { field.text = text; field.onEndEdit.Invoke(text); }
        Frame();
    }

    // Unity's inspector: the game's component of that type name added to the object at path, and a
    // field of it set to the value, converted to the field's type (text, number, true/false).
    public void Add(string path, string type)
    {
        // The type name is looked up in the assembly that defines GameData, so it must be the full
        // name; an unknown name throws.
        Require(path).AddComponent(typeof(GameData).Assembly.GetType(type, true));
        Frame();
    }

    public void Set(string path, string type, string field, string value)
    {
        Component c = Require(path).GetComponent(type) ?? throw new ArgumentException("no " + type + " at " + path);
        // Private and public instance fields are found, and the value goes through
        // Convert.ChangeType, so "3" sets an int field to 3 and "true" sets a bool.
        FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? throw new ArgumentException("no field " + field);
        f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
        Frame();
    }

    public void Key(string name)
    {
        // Key names ignore case: escape presses KeyCode.Escape.
        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
        Frame();
    }

    public string Tree(string path = null)
    {
        var sb = new StringBuilder();
        // Without a path, every root not hidden from the hierarchy is listed; with one, only that
        // object and its children.
        IEnumerable<GameObject> roots = path == null ? UnityEngine.Scene.s_Roots.Where(r => (r.hideFlags & HideFlags.HideInHierarchy) == 0).ToArray() : new[] { Require(path) };
        foreach (GameObject root in roots) Tree(root, 0, sb);
        return sb.ToString();
    }

    static void Tree(GameObject go, int depth, StringBuilder sb)
    {
        // Each line has two spaces per depth, the name, then the components other than Transform,
        // e.g. "  Play [Image, Button]".
        sb.Append(' ', depth * 2).Append(go.name);
        if (!go.activeSelf) sb.Append(" (inactive)");
        string[] parts = go.m_Components.Where(c => !(c is Transform)).Select(Describe).ToArray();
        if (parts.Length > 0) sb.Append(" [").Append(string.Join(", ", parts)).Append(']');
        sb.AppendLine();
        foreach (Transform child in go.transform.m_Children) Tree(child.gameObject, depth + 1, sb);
    }

    static string Describe(Component c)
    {
        string name = c.GetType().Name;
        if (c is Behaviour b && !b.enabled) name += " (off)";
        if (c is Text t && t.text.Length > 0) name += " \"" + t.text + "\"";
        if (c is Image i && i.sprite != null) name += " " + i.sprite.name;
        if (c is AudioSource a) name += (a.isPlaying ? " playing" : " stopped") + (a.clip != null ? " " + a.clip.name : "") + (a.lastOneShot != null ? ", last effect " + a.lastOneShot.name : "");
        return name;
    }

    public string Prefs()
    {
        // Keys are sorted ordinally, so the output order does not depend on culture or insertion
        // order.
        return string.Join(Environment.NewLine, PlayerPrefs.All.OrderBy(kv => kv.Key, StringComparer.Ordinal)
            .Select(kv => kv.Key + " = " + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
    }

    public void Run(string line)
    {
        // Runs of spaces collapse and rest rejoins the words with single spaces, so tree, click,
        // down, enter and up accept paths containing spaces, while swipe, send, type, add and set
        // take each path as one word.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "tree": Console.Write(Tree(words.Length > 1 ? rest : null)); break;
            case "click": Click(rest); break;
            case "down": Down(rest); break;
            case "enter": Enter(rest); break;
            case "up": Up(rest); break;
            case "swipe": Swipe(words.Skip(1).ToArray()); break;
            // Too few words make words[n] throw, and the caller reports it like any other error.
            case "send": Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null); break;
            case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
            case "add": Add(words[1], words[2]); break;
            case "set": Set(words[1], words[2], words[3], string.Join(" ", words.Skip(4))); break;
            case "key": Key(words[1]); break;
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "prefs": Console.WriteLine(Prefs()); break;
            // This only sets the flag; Quit is checked before the next line is read.
            case "quit": m_Quit = true; break;
            default: Console.WriteLine("? commands: tree [path] | click path | down path | enter path | up path | swipe path path ... | send path Method [arg] | type path text | add path Component | set path Component field value | key Name | wait seconds | prefs | quit"); break;
        }
    }
}
