/*
 * Runs the host's text commands against the game. Start names the layers, registers the scenes and
 * loads one. Run then handles one line at a time, and it moves time forward only by stepping
 * frames through Wait. Clicks and dropdown or slider changes are queued on Event_System.Input, and
 * Event_System's Update runs them inside the next frame. Each of those commands steps one frame,
 * so the change has taken effect before the next line runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's commands: wait, hold, release, press, axis, mouse, click, set and show. A bad line
/// answers with one line and the game goes on.
/// </summary>
public static class Commands
{
    /// <summary>
    /// The project's layer table.
    /// </summary>
    static readonly (int Layer, string Name)[] Layers =
    {
        (0, "Default"), (2, "Ignore Raycast"), (5, "UI"), (8, "Wall"), (9, "CCTV_Glass"), (10, "CCTV"), (12, "Knife"), (13, "ammo"),
        (14, "Player"), (15, "Gun"), (16, "Door"), (17, "Enemy"), (18, "Scanned_Enemy"), (20, "Lock"), (23, "Breakable")
    };

    public static void Start(string scene)
    {
        foreach (var (layer, name) in Layers)
        {
            LayerMask.Names[layer] = name;
        }
        Scenes.Register();
        Engine.Load(scene);
    }

    /// <summary>
    /// Stops early once Application.Has_Quit is set. A count of zero or less runs no frames.
    /// </summary>
    static void Wait(int frames)
    {
        for (int i = 0; i < frames && !Application.Has_Quit; i++)
        {
            Engine.Frame();
        }
    }

    public static void Run(string line)
    {
        // Blank lines and lines whose first word starts with # are ignored.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string rest = string.Join(" ", words.Skip(1));
        // name is every word between the command and the last word. For "axis Mouse X 0.5", rest
        // is "Mouse X 0.5", name is "Mouse X" and last is "0.5". With a single word, Take gets -1
        // and name is empty.
        string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
        string last = words[words.Length - 1];
        switch (words[0])
        {
            case "wait":
                // The count is cut to a whole number: "wait 2.9" runs 2 frames.
                if (Number(rest, out float n)) Wait((int)n);
                break;
            case "hold":
            case "release":
            case "press":
                // Enum.TryParse also accepts numeric strings, so a leading digit is rejected to
                // allow only key names.
                if (!Enum.TryParse(rest, out KeyCode key) || rest.Length == 0 || char.IsDigit(rest[0]))
                {
                    Engine.Out.WriteLine("no key named " + rest);
                    return;
                }
                // hold and press put the key down and release lifts it. A press keeps the key down
                // for one frame, then up for one frame.
                Input.Set_Key(key, words[0] != "release");
                if (words[0] != "press") return;
                Wait(1);
                Input.Set_Key(key, false);
                Wait(1);
                break;
            case "axis":
                // At least one name word is needed, so words.Length must exceed 2.
                if (words.Length > 2 && Number(last, out float v)) Input.Set_Axis(name, v);
                else Engine.Out.WriteLine("axis needs a name and a number");
                break;
            case "mouse":
                if (words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y)) Input.mousePosition = new Vector3(x, y, 0);
                else Engine.Out.WriteLine("mouse needs two numbers");
                break;
            case "click":
                // Find returns null for an empty name without searching.
                Button b = Find(rest)?.GetComponent<Button>();
                if (b == null)
                {
                    Engine.Out.WriteLine("no button named " + rest);
                    return;
                }
                // Queued instead of invoked, so the button's listeners run inside a frame's
                // Update.
                Event_System.Input.Enqueue(b.onClick.Invoke);
                Wait(1);
                break;
            case "set":
                // The value is the last word and the object name is the words before it, as in
                // "set Volume 0.5".
                Set(name, last);
                break;
            case "show":
                GameObject o = Find(rest);
                if (o != null) Show(o);
                else Engine.Out.WriteLine("no object named " + rest);
                break;
            default:
                Engine.Out.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    static bool Number(string s, out float n)
    {
        // The invariant culture parses "0.5" the same way in any locale. On failure the line is
        // reported here, so most callers print nothing more.
        if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n)) return true;
        Engine.Out.WriteLine("missing number: " + s);
        return false;
    }

    static GameObject Find(string name) => name.Length == 0 ? null : GameObject.Find(name);

    static void Set(string name, string value)
    {
        GameObject o = Find(name);
        // If the object has both, the dropdown wins. The dropdown's value is cut to an int, so 1.7
        // picks option 1.
        Dropdown d = o?.GetComponent<Dropdown>();
        Slider s = o?.GetComponent<Slider>();
        if (d == null && s == null) Engine.Out.WriteLine("no dropdown or slider named " + name);
        else if (Number(value, out float v))
        {
            Event_System.Input.Enqueue(() =>
            {
                if (d != null) d.value = (int)v;
                else s.value = v;
            });
            Wait(1);
        }
    }

    /// <summary>
    /// Only members of these types or of an enum type are printed by Show.
    /// </summary>
    static readonly HashSet<Type> Simple = new HashSet<Type> { typeof(bool), typeof(int), typeof(float), typeof(string), typeof(Vector3), typeof(Color) };

    /// <summary>
    /// Prints the object: active, position, and each component's public values of simple types.
    /// </summary>
    static void Show(GameObject o)
    {
        Engine.Out.WriteLine(o.name + " active=" + o.activeInHierarchy + " position=" + o.transform.position + " rotation=" + o.transform.eulerAngles + " tag=" + o.tag + " layer=" + o.layer);
        foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            List<string> parts = new List<string>();
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                // Members that are neither fields nor properties, such as methods, give null and
                // are skipped. name and tag are skipped because the header line already prints
                // them.
                Type t = (m as FieldInfo)?.FieldType ?? (m as PropertyInfo)?.PropertyType;
                if (t == null || !(Simple.Contains(t) || t.IsEnum) || m.Name == "name" || m.Name == "tag") continue;
                // Indexers and write-only properties can't be read without more input, so they are
                // skipped.
                if (m is PropertyInfo p && (p.GetIndexParameters().Length > 0 || !p.CanRead)) continue;
                object v = m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c);
                // Floats print with at most three decimals, so 1.23456 prints as "1.235". Newlines
                // are escaped so each component stays on one line, and a null value prints as
                // nothing.
                parts.Add(m.Name + "=" + (v is float x ? x.ToString("0.###", CultureInfo.InvariantCulture) : v?.ToString().Replace("\n", "\\n")));
            }
            if (c is Animator a) parts.Add("clip=" + a.GetCurrentAnimatorClipInfo(0)[0].clip.name);
            Engine.Out.WriteLine("  " + c.GetType().Name + " " + string.Join(" ", parts));
        }
    }
}

/// <summary>
/// Delivers the host's clicks and choices in a frame's Update, as Unity's event system does.
/// </summary>
public class Event_System : MonoBehaviour
{
    /// <summary>
    /// Shared by Commands and Update through the static field. Actions run in the order they were
    /// queued.
    /// </summary>
    public static readonly Queue<Action> Input = new Queue<Action>();

    void Update()
    {
        // Actions queued while the queue is being drained also run in this same Update.
        while (Input.Count > 0)
        {
            Input.Dequeue()();
        }
    }
}
