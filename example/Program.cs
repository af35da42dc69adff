/*
 * Drives the game from standard input: after registering the builders it loads Menu by running one
 * frame, then handles one command a line until input ends. Input commands set the host's touch or
 * key state, or call a handler, then advance one 1/60 s frame; tick advances N frames, while type
 * and show run none. Any exception from a command is printed and the loop carries on with the next
 * line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: builds the scenes, loads Menu, then plays one typed command a line.
const float frame = 1f / 60f;
// Must come before LoadScene, which accepts only names already in Host.Scenes.
Scenes.Register();
SceneManager.LoadScene("Menu");
// LoadScene only marks Menu as pending; this frame performs the load.
Host.Frame(frame);
Console.WriteLine("Commands: tick N | touch X Y | drag X Y | release | key Space | click Type.Method [argument] | type NAME | show");

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    try
    {
        switch (w[0])
        {
            case "tick":
                for (int i = int.Parse(w[1]); i > 0; i--) Host.Frame(frame);
                break;
            case "touch":
            case "drag":
                // Touch needs no held touch and drag needs one: drag with none gives true != false
                // and throws, and touch while held gives false != true and throws.
                if ((w[0] == "drag") != Host.touch.HasValue) throw new InvalidOperationException(w[0] == "drag" ? "no touch to drag" : "already touching");
                Host.touch = new Touch { phase = w[0] == "touch" ? TouchPhase.Began : TouchPhase.Moved, position = new Vector2(Number(w[1]), Number(w[2])) };
                Host.Frame(frame);
                break;
            case "release":
                // Keeps the held position and only marks it Ended; the frame then clears the
                // touch.
                Host.touch = (Host.touch ?? throw new InvalidOperationException("no touch to release")) with { phase = TouchPhase.Ended };
                Host.Frame(frame);
                break;
            case "key":
                Host.Press(Enum.Parse<KeyCode>(w[1]));
                Host.Frame(frame);
                break;
            case "click":
                Click(w[1].Split('.'), w.Length > 2 ? w[2] : null);
                Host.Frame(frame);
                break;
            case "type":
                // Fills the first active input field, with the words rejoined by single spaces;
                // First throws when there is no such field.
                Active().Select(o => o.GetComponent<InputField>()).First(f => f != null).text = string.Join(" ", w.Skip(1));
                break;
            case "show":
                Show();
                break;
            default:
                throw new FormatException("unknown command");
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("can't do \"" + line + "\": " + e.Message);
    }
}

static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

static System.Collections.Generic.List<GameObject> Active() => Host.Objects.Where(o => o.activeInHierarchy).ToList();

// Calls a handler as a UI button does, on the active object carrying that script.
static void Click(string[] name, string argument)
{
    // Searches the assembly that holds Manager, so this short name finds only a script type
    // outside any namespace.
    Type type = typeof(Manager).Assembly.GetType(name[0]) ?? throw new ArgumentException("no script " + name[0]);
    Component target = Active().Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null) ?? throw new ArgumentException("no active " + name[0]);
    MethodInfo method = type.GetMethod(name[1]) ?? throw new ArgumentException("no handler " + name[1]);
    object[] args = null;
    if (method.GetParameters().Length == 1)
    {
        Type p = method.GetParameters()[0].ParameterType;
        // A GameObject argument is matched by name among all objects, inactive ones included; a
        // string argument must be given; any other parameter type is refused.
        args = new object[] { p == typeof(GameObject) ? Host.Objects.First(o => o.name == argument) : p == typeof(string) ? argument ?? throw new ArgumentException("needs an argument") : throw new ArgumentException("takes a " + p.Name) };
    }
    // DoNotWrapExceptions lets the handler's own message reach the loop instead of a
    // TargetInvocationException.
    method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
}

// Prints each active object with what it shows or plays.
static void Show()
{
    Console.WriteLine($"-- time {Time.time:0.00} s, time scale {Time.timeScale}");
    foreach (GameObject o in Active())
    {
        string s = $"{o.name} ({o.transform.position.x:0.##}, {o.transform.position.y:0.##})";
        if (o.GetComponent<TMP_Text>() is TMP_Text t) s += $" text \"{t.text}\"";
        if (o.GetComponent<InputField>() is InputField f) s += $" input \"{f.text}\"";
        if (o.GetComponent<Image>() is Image i) s += $" sprite {i.sprite?.name ?? "none"} fill {i.fillAmount:0.00}";
        if (o.GetComponent<ParticleSystem>() is ParticleSystem ps) s += $" particles {ps.particleCount}";
        // Only sources marked playing are listed, by clip name.
        foreach (AudioSource a in o.GetComponents<AudioSource>()) if (a.isPlaying) s += " playing " + a.clip.name;
        Console.WriteLine(s);
    }
}
