// The host's part: what Unity's player does for the game. It registers the scenes, starts with
// Splash and runs frames on commands typed into standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public const float Step = 1 / 60f;

    /// <summary>A fresh engine with the game's scenes, at Splash.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Splash");
    }

    static void Main()
    {
        Boot();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Frame(Step);
    }

    /// <summary>Runs one command line.</summary>
    public static void Run(string line)
    {
        var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            switch (words[0])
            {
                case "wait": Frames((int)Math.Round(Num(words[1]) / Step)); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1])); Frames(1); break;
                case "hold": case "release": Hold(words[1], words[0] == "hold"); break;
                case "axis": Input.SetAxis(words[1], Num(words[2])); break;
                case "click": Event(() => Click(Find(words[1], true), words[2], words.ElementAtOrDefault(3))); break;
                case "down": Event(() => Pointer<IPointerDownHandler>(words[1], h => h.OnPointerDown(new PointerEventData()))); break;
                case "up": Event(() => Pointer<IPointerUpHandler>(words[1], h => h.OnPointerUp(new PointerEventData()))); break;
                case "drag": Drag(words[1], new Vector2(Num(words[2]), Num(words[3])), int.Parse(words[4])); break;
                case "show": Console.WriteLine(words.Length > 1 ? Describe(Find(words[1], false)) : Describe()); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            Console.WriteLine($"cannot {line}: {e.Message}");
        }
    }

    /// <summary>A frame whose pointer events are the host's; an error in them is printed.</summary>
    static void Event(Action events)
    {
        Exception error = null;
        Engine.Frame(Step, () => { try { events(); } catch (ArgumentException e) { error = e; } });
        if (error != null) throw error;
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Hold(string name, bool held)
    {
        if (Enum.TryParse<KeyCode>(name, out var key)) Input.HoldKey(key, held);
        else Input.HoldButton(name, held);
    }

    /// <summary>The active object of that name, else (when allowed) an inactive one.</summary>
    public static GameObject Find(string name, bool activeOnly)
    {
        var g = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
            ?? (activeOnly ? null : Engine.Objects.FirstOrDefault(o => o.name == name));
        return g ?? throw new ArgumentException("no object named " + name);
    }

    /// <summary>What a UI button's OnClick does: the method on the object's components.</summary>
    static void Click(GameObject target, string method, string arg)
    {
        bool found = false;
        foreach (var c in target.GetComponents<Component>())
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (m == null) continue;
            found = true;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException, c, method); }
        }
        if (!found) throw new ArgumentException($"{target.name} has no method {method}");
    }

    static object Convert(string arg, Type type)
    {
        if (type == typeof(int)) return int.Parse(arg);
        if (type == typeof(float)) return Num(arg);
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (type == typeof(GameObject)) return Find(arg, false);
        return arg;
    }

    static void Pointer<T>(string name, Action<T> send)
    {
        foreach (var h in Find(name, true).GetComponents<Component>().OfType<T>()) send(h);
    }

    static void Drag(string name, Vector2 delta, int frames)
    {
        Event(() => Pointer<IBeginDragHandler>(name, h => h.OnBeginDrag(new PointerEventData())));
        for (int i = 0; i < frames; i++)
            Event(() => Pointer<IDragHandler>(name, h => h.OnDrag(new PointerEventData { delta = delta })));
        Event(() => Pointer<IEndDragHandler>(name, h => h.OnEndDrag(new PointerEventData())));
    }

    static string Describe()
    {
        var lines = new List<string> { "scene: " + Engine.SceneName, "timeScale: " + Time.timeScale,
            "volume: " + AudioListener.volume, "cursor visible: " + Cursor.visible };
        foreach (var g in Engine.Objects.Where(o => o.activeInHierarchy))
            foreach (var t in g.GetComponents<Component>().OfType<Text>()) lines.Add($"{g.name}: {t.text}");
        lines.AddRange(PlayerPrefs.Entries.Select(e => $"pref {e.Key} = {e.Value}"));
        lines.AddRange(Gizmos.spheres.Select(s => $"gizmo sphere {s.center} r {s.radius} {s.color}"));
        return string.Join("\n", lines);
    }

    /// <summary>activeSelf, pose, and each component's public and serialized fields.</summary>
    public static string Describe(GameObject g)
    {
        var lines = new List<string> { $"{g.name} active {g.activeSelf} position {g.transform.position} euler {g.transform.eulerAngles} local {g.transform.localPosition} scale {g.transform.localScale}" };
        foreach (var c in g.GetComponents<Component>().Skip(1))
        {
            var parts = new List<string>();
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) parts.Add($"{f.Name}={Show(f.GetValue(c))}");
                if (t.Assembly != typeof(Component).Assembly)
                    foreach (var p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        if (p.CanRead && p.GetIndexParameters().Length == 0) parts.Add($"{p.Name}={Show(p.GetValue(c))}");
            }
            lines.Add($"  {c.GetType().Name}: {string.Join(", ", parts)}");
        }
        return string.Join("\n", lines);
    }

    static string Show(object v, int depth = 0) => v switch
    {
        null => "null",
        UnityEngine.Object o => o == null ? "null" : o.name,
        string s => s,
        System.Collections.IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(x => Show(x, depth))) + "]",
        _ when depth == 0 && v.GetType().IsClass && (v.GetType().Attributes & TypeAttributes.Serializable) != 0 =>
            "{" + string.Join(", ", v.GetType().GetFields().Select(f => $"{f.Name}={Show(f.GetValue(v), 1)}")) + "}",
        _ => v.ToString(),
    };
}
