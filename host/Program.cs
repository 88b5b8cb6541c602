// The start: does the engine's part. It loads scene 0, then reads a player's input, one command a
// line (click, slide, type, call, down, drag, up, key, pause, resume, wait), and runs frames after each.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    static Dictionary<FieldInfo, object> initial;

    // A new start of the program: the game's static state as it was first, the engine and scene 0.
    public static void Start()
    {
        if (initial == null)
        {
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(Aplikacija).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
            }
        }
        foreach (var pair in initial) pair.Key.SetValue(null, pair.Value);
        Engine.Reset();
        Engine.RegisterScene(0, Scenes.Loading);
        Engine.RegisterScene(1, Scenes.Makeover, Scenes.ShowMainMenu);
        Engine.LoadScene(0);
    }

    // One command of the player's input, then frames run.
    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ');
        try
        {
            switch (w[0])
            {
                case "click": Find(w[1]).GetComponent<Button>().onClick.Invoke(); break;
                case "slide":
                    if (Find(w[1]).GetComponent<Scrollbar>() is Scrollbar bar) bar.value = Num(w[2]);
                    else Find(w[1]).GetComponent<Slider>().value = Num(w[2]);
                    break;
                case "type": Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
                case "call": Call(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
                case "down": UnityEngine.Input.Touch(new Vector3(Num(w[1]), Num(w[2])), true, false); break;
                case "drag": UnityEngine.Input.Touch(new Vector3(Num(w[1]), Num(w[2])), false, false); break;
                case "up": UnityEngine.Input.Touch(new Vector3(Num(w[1]), Num(w[2])), false, true); break;
                case "key": UnityEngine.Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                case "wait": Wait(Num(w[1])); return;
                case "": return;
                default: Debug.LogError("Unknown command: " + line); return;
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex is TargetInvocationException ? ex.InnerException : ex);
        }
        Engine.Step();
    }

    // The player's program keeps frames in step with the clock; tests run them at once.
    public static bool realTime;
    static void Wait(float seconds)
    {
        if (!realTime) { Engine.Wait(seconds); return; }
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int frame = 1; frame * Time.deltaTime <= seconds + 1e-4f; frame++)
        {
            Engine.Step();
            int ahead = (int)(frame * Time.deltaTime * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }

    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // Names from the scene root, '/' between them; NAME#N is the N-th child of that name.
    public static GameObject Find(string path)
    {
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            string[] p = part.Split('#');
            int n = p.Length > 1 ? int.Parse(p[1]) : 0;
            var all = t == null ? Engine.Roots().Select(g => g.transform) : t.Cast<Transform>();
            t = all.Where(c => c.name == p[0]).ElementAtOrDefault(n);
            if (t == null) throw new ArgumentException("No object at " + path);
        }
        return t.gameObject;
    }

    // As a button's persistent call, or the device plug-in's message to an object by name. With more
    // parameters the arguments are split by spaces, the last taking the rest.
    static void Call(GameObject go, string method, string arg)
    {
        foreach (Component c in go.GetComponents(typeof(Component)))
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && (arg == null ? x.GetParameters().Length == 0 : x.GetParameters().Length > 0 && arg.Split(' ').Length >= x.GetParameters().Length));
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = arg?.Split(' ', ps.Length).Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
                m.Invoke(m.IsStatic ? null : c, args);
                return;
            }
        throw new ArgumentException("No method " + method + " on " + go.name);
    }

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, arg);
        if (typeof(Component).IsAssignableFrom(type)) return Find(arg).GetComponent(type);
        if (type == typeof(GameObject)) return Find(arg);
        return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }
}

public static class Program
{
    public static void Main()
    {
        Game.realTime = true;
        Game.Start();
        string line;
        while ((line = Console.ReadLine()) != null) Game.Run(line);
        Engine.Quit();
    }
}
