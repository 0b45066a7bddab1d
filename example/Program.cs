// The engine's host part: loads level 0, then reads one command a line from standard input and
// passes it in as a person's input, running frames of 1/60 s.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// This is one frame of engine time; every command advances time in whole frames of this size.
    /// </summary>
    public const float Step = 1f / 60;

    /// <summary>
    /// Lines are read until input ends or Host reports Quitting. A line that fails to parse prints
    /// "cannot read" and the loop goes on.
    /// </summary>
    public static void Main()
    {
        Directory.CreateDirectory("Music");
        Boot(0);
        string line;
        while (!Host.Quitting && (line = Console.ReadLine()) != null)
            try
            {
                Do(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot read: " + line);
            }
    }

    /// <summary>Registers the levels and loads the given one.</summary>
    public static void Boot(int level)
    {
        Levels.Register();
        Application.LoadLevel(level);
        // Host.Frame loads any pending level as its last step.
        Host.Frame(Step);
    }

    public static void Do(string line)
    {
        // The line is split once for all commands. For "slide SettingsPanel/Sound 0.5", rest is
        // "SettingsPanel/Sound 0.5", last is "0.5" and head is "SettingsPanel/Sound". For a
        // one-word line, rest and head are both empty, because Math.Max keeps the length from
        // going below zero. A doubled space leaves an empty word.
        string[] words = line.Trim().Split(' ');
        string rest = line.Trim().Substring(words[0].Length).Trim();
        string last = words[words.Length - 1];
        string head = rest.Substring(0, Math.Max(0, rest.Length - last.Length)).Trim();
        // The four input commands first run a frame, in which components awoken since the last
        // frame get Start before the message reaches them.
        if (words[0] == "click" || words[0] == "press" || words[0] == "release" || words[0] == "slide")
            Run(Step);
        // Every command resolves rest as a path, even when rest is a key name or a number. Only
        // click, press, release and show use this result, and slide looks up head instead.
        GameObject target = Find(rest);
        switch (words[0])
        {
            case "click":
                if (Found(target, rest))
                {
                    // Click sends the press, runs one frame, then sends the release and OnClick
                    // together, then runs a last frame. DontRequireReceiver lets objects with no
                    // handler take the messages.
                    target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    Run(Step);
                    target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                    Run(Step);
                }
                break;
            case "press":
            case "release":
                if (Found(target, rest))
                {
                    target.SendMessage("OnPress", words[0] == "press", SendMessageOptions.DontRequireReceiver);
                    Run(Step);
                }
                break;
            case "tap":
                // The tap runs one Began frame, then Stationary frames while the held time stays
                // under SECONDS, then one Ended frame. Host.Frame clears the touches after each
                // frame, so each SetTouches covers exactly one frame. For "tap 100 200 0.09", held
                // runs through 1/60 to 5/60, giving five Stationary frames; with no SECONDS there
                // are none.
                Vector2 at = new Vector2(Number(words[1]), Number(words[2]));
                Host.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
                Run(Step);
                for (float held = Step; held < (words.Length > 3 ? Number(words[3]) : 0); held += Step)
                {
                    Host.SetTouches(new Touch { position = at, phase = TouchPhase.Stationary });
                    Run(Step);
                }
                Host.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
                Run(Step);
                break;
            case "key":
                // The name must match a KeyCode member exactly, such as Alpha1 or Q. Host empties
                // its down set after the first frame and its up set after the second, so the press
                // and the release each show for one frame.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), rest);
                Host.PressKey(key);
                Run(Step);
                Host.ReleaseKey(key);
                Run(Step);
                break;
            case "wait":
                Run(Number(rest));
                break;
            case "slide":
                target = Find(head);
                if (Found(target, head))
                {
                    // The slider's setter runs onChange only when the value changes, so sliding to
                    // the current value calls nothing.
                    target.GetComponent<UISlider>().value = Number(last);
                    Run(Step);
                }
                break;
            case "show":
                if (Found(target, rest))
                    Show(target.transform, "");
                break;
            default:
                Console.WriteLine("commands: click PATH, press PATH, release PATH, tap X Y [SECONDS], key NAME, wait SECONDS, slide PATH VALUE, show PATH");
                break;
        }
    }

    /// <summary>
    /// The invariant culture makes the dot the decimal mark whatever the machine's locale.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Time is rounded to whole frames, at least one: wait 0.5 gives 30 frames, while wait 0 or
    /// 0.001 gives one. Running stops early once Host reports Quitting.
    /// </summary>
    static void Run(float seconds)
    {
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Step)) && !Host.Quitting; i++)
            Host.Frame(Step);
    }

    static bool Found(GameObject target, string path)
    {
        if (target == null)
            Console.WriteLine("no object " + path);
        return target != null;
    }

    /// <summary>A name as GameObject.Find takes it, then /CHILD by name (active ones) or by number from 0.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        GameObject found = GameObject.Find(parts[0]);
        for (int i = 1; i < parts.Length && found != null; i++)
        {
            Transform next = null;
            int index;
            if (int.TryParse(parts[i], out index))
                next = index < found.transform.childCount ? found.transform.GetChild(index) : null;
            else
                foreach (Transform child in found.transform)
                    if (next == null && child.name == parts[i] && child.gameObject.activeSelf)
                        next = child;
            found = next == null ? null : next.gameObject;
        }
        return found;
    }

    /// <summary>
    /// The subtree is printed depth-first, two more spaces per level, including hidden objects,
    /// which are marked. Labels show their text in quotes and sprites their name in angle brackets;
    /// both are widgets, so they also print their depth.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        UIWidget widget = t.GetComponent<UIWidget>();
        Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (hidden)")
            + (t.GetComponent<UILabel>() != null ? " \"" + t.GetComponent<UILabel>().text + "\"" : "")
            + (t.GetComponent<UISprite>() != null ? " <" + t.GetComponent<UISprite>().spriteName + ">" : "")
            + (widget != null ? " depth " + widget.depth : ""));
        foreach (Transform child in t)
            Show(child, indent + "  ");
    }
}
