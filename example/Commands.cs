// The REPL of the example (and of the tests): one command a line does what a UI button, the inspector or
// the user's hands would do. Frames run through the delegate given, 1/30 s each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Commands {
    public const float Dt = 1f / 30;
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    readonly Action<float> runFrame;
    readonly TextWriter output;
    Vector3 mouse;
    bool held;
    readonly Dictionary<int, Vector2> touches = new Dictionary<int, Vector2>();

    public Commands(Action<float> runFrame, TextWriter output = null) {
        this.runFrame = runFrame;
        this.output = output ?? Console.Out;
    }

    // One frame with the input still in force (a held mouse button, touches that stay down) plus what f adds.
    public void Step(FrameInput f = null) {
        f = f ?? new FrameInput();
        f.mousePosition = mouse;
        f.mouseHeld[0] = held && !f.mouseUp[0];
        foreach (var t in touches) if (!f.touches.Any(x => x.fingerId == t.Key)) f.touches.Add(new Touch { fingerId = t.Key, position = t.Value, phase = TouchPhase.Stationary });
        Host.SetInput(f);
        runFrame(Dt);
    }

    public bool Run(string line) {
        var w = (line ?? "").Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        string rest = w.Length > 1 ? w[1].Trim() : "";
        try {
            switch (w[0]) {
                case "send": return Send(Args(rest, 3, 2));
                case "set": return Set(Args(rest, 3, 3));
                case "type": { var a = Args(rest, 2, 1); return TypeText(Find(a[0]), a.Length > 1 ? a[1] : ""); }
                case "select":
                    if (EventSystem.current == null) return Fail("No EventSystem");
                    EventSystem.current.SetSelectedGameObject(Find(Args(rest, 1, 1)[0]));
                    return true;
                case "key": return Key(Args(rest, 99, 1).Select(k => Parse<KeyCode>(k)).ToList());
                case "mouse": return Mouse(Args(rest, 3, 3));
                case "touch": return TouchCmd(Args(rest, 4, 4));
                case "wait":
                    for (int n = (int)Math.Ceiling(Num(Args(rest, 1, 1)[0]) / Dt - 1e-3); n > 0; n--) Step();
                    return true;
                case "show": Show(); return true;
                default: return Fail("Unknown command: " + w[0] + " (send, set, type, select, key, mouse, touch, wait, show)");
            }
        } catch (Exception e) { return Fail(e is CommandException ? e.Message : e.GetType().Name + ": " + e.Message); }
    }

    class CommandException : Exception { public CommandException(string m) : base(m) { } }
    bool Fail(string why) { output.WriteLine("? " + why); return false; }
    static Exception Bad(string why) => new CommandException(why);

    // At most max words (the last takes the rest of the line), at least min.
    static string[] Args(string rest, int max, int min) {
        var a = rest.Split((char[])null, max, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
        if (a.Length < min) throw Bad("Too few arguments");
        return a;
    }
    static float Num(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : throw Bad("Not a number: " + s);
    static T Parse<T>(string s) where T : struct => Enum.TryParse<T>(s, true, out var v) ? v : throw Bad("Not a " + typeof(T).Name + ": " + s);

    // The components of an object, active or not (the stand-in lists them by type only).
    static readonly Type[] types = new[] { typeof(RoleManager).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes())
        .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters).ToArray();
    static List<Component> Components(GameObject go) => types.Select(go.GetComponent).Where(c => c != null).Distinct().ToList();

    // Any object of the scene by name, active or not (first made wins).
    static GameObject Find(string name) => Host.AllObjects.FirstOrDefault(g => g.name == name) ?? throw Bad("No object named " + name);

    // The text of an argument as the type a method parameter or field wants; objects by name.
    static object Convert(string s, Type t) {
        try {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(GameObject)) return Find(s);
            if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t) ?? throw Bad(s + " has no " + t.Name);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {     // a list: its items, comma- or space-separated
                var l = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var x in s.Split(',', ' ').Where(x => x != "")) l.Add(Convert(x, t.GetGenericArguments()[0]));
                return l;
            }
            if (t == typeof(Vector3) || t == typeof(Vector2)) {
                var f = s.Split(',', ' ').Where(x => x != "").Select(Num).Concat(new float[3]).ToArray();
                return t == typeof(Vector3) ? (object)new Vector3(f[0], f[1], f[2]) : new Vector2(f[0], f[1]);
            }
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        } catch (Exception e) when (!(e is CommandException)) { throw Bad("Can't read '" + s + "' as " + t.Name); }
    }

    // send OBJECT METHOD [ARG]: SendMessage with ARG as the method's parameter type (the one-parameter
    // overload when ARG is given). An inactive object's method is called directly, as a UI button does.
    bool Send(string[] a) {
        var go = Find(a[0]);
        bool hasArg = a.Length > 2;
        foreach (var c in Components(go).OfType<MonoBehaviour>())
            for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
                var m = t.GetMethods(All | BindingFlags.DeclaredOnly).Where(x => x.Name == a[1] && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length != (hasArg ? 1 : 0)).FirstOrDefault();
                if (m == null) continue;
                var ps = m.GetParameters();
                if (ps.Length == 1 && !hasArg) return Fail(a[1] + " needs a " + ps[0].ParameterType.Name);
                if (ps.Length == 0 && hasArg) return Fail(a[1] + " takes no argument");
                object arg = hasArg ? Convert(a[2], ps[0].ParameterType) : null;
                if (go.activeInHierarchy) go.SendMessage(a[1], arg);
                else try { m.Invoke(c, hasArg ? new[] { arg } : null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return true;
            }
        return Fail(a[0] + " has no method " + a[1] + (hasArg ? " with one parameter" : ""));
    }

    // set OBJECT COMPONENT.FIELD VALUE: a field or property of the named component (type name).
    bool Set(string[] a) {
        var go = Find(a[0]);
        int dot = a[1].LastIndexOf('.');
        if (dot < 0) return Fail("Expected COMPONENT.FIELD");
        string type = a[1].Substring(0, dot), name = a[1].Substring(dot + 1);
        var c = Components(go).FirstOrDefault(x => x.GetType().Name == type) ?? throw Bad(a[0] + " has no " + type);
        for (var t = c.GetType(); t != null; t = t.BaseType) {
            if (t.GetField(name, All | BindingFlags.DeclaredOnly) is FieldInfo f) { f.SetValue(c, Convert(a[2], f.FieldType)); return true; }
            if (t.GetProperty(name, All | BindingFlags.DeclaredOnly) is PropertyInfo p && p.CanWrite) { p.SetValue(c, Convert(a[2], p.PropertyType)); return true; }
        }
        return Fail(type + " has no field " + name);
    }

    bool TypeText(GameObject go, string text) {
        var f = go.GetComponent<InputField>();
        if (f == null) return Fail(go.name + " has no InputField");
        f.text = text;
        return true;
    }

    // Pressed (down + held) for one frame, then released one a frame, the last first, as a chord is
    // (key F1 D: D goes up while F1 is held).
    bool Key(List<KeyCode> keys) {
        var f = new FrameInput();
        f.keysDown.UnionWith(keys); f.keysHeld.UnionWith(keys);
        Step(f);
        for (int i = keys.Count - 1; i >= 0; i--) {
            f = new FrameInput();
            f.keysUp.Add(keys[i]); f.keysHeld.UnionWith(keys.Take(i));
            Step(f);
        }
        return true;
    }

    bool Mouse(string[] a) {
        mouse = new Vector3(Num(a[1]), Num(a[2]), 0);
        var f = new FrameInput();
        switch (a[0]) {
            case "down": f.mouseDown[0] = held = true; break;
            case "drag": held = true; break;
            case "up": f.mouseUp[0] = true; held = false; break;
            default: return Fail("mouse down|drag|up X Y");
        }
        Step(f);
        return true;
    }

    bool TouchCmd(string[] a) {
        int id = (int)Num(a[0]);
        var phase = Parse<TouchPhase>(a[1]);
        var pos = new Vector2(Num(a[2]), Num(a[3]));
        if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) touches.Remove(id); else touches[id] = pos;
        var f = new FrameInput();
        f.touches.Add(new Touch { fingerId = id, position = pos, phase = phase });
        Step(f);
        return true;
    }

    // The screen: every object under an active parent, indented by hierarchy, with its Text, Image and
    // InputField; an inactive object is marked and its children left out.
    void Show() {
        output.WriteLine("--- t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s frame " + Time.frameCount);
        foreach (var g in Host.AllObjects.Where(g => g.transform.parent == null)) Show(g, 0);
    }
    void Show(GameObject g, int depth) {
        var s = new string(' ', depth * 2) + g.name;
        if (!g.activeSelf) s += " (inactive)";
        if (g.GetComponent<Text>() is Text t && t.text != "") s += " \"" + t.text + "\"";
        if (g.GetComponent<Image>() is Image i) s += " [image" + (i.sprite != null ? " " + i.sprite.texture?.name : "") + " a=" + i.color.a.ToString("0.##", CultureInfo.InvariantCulture) + (i.fillAmount < 1 ? " fill=" + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + "]";
        if (g.GetComponent<InputField>() is InputField f) s += " [input \"" + f.text + "\"]";
        output.WriteLine(s);
        if (g.activeSelf) foreach (Transform k in g.transform) Show(k.gameObject, depth + 1);
    }
}
