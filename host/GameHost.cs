// The start (host): builds the game's scene and prefabs from the real classes, loads src/Resources, runs the frame loop and takes typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Build(savePath) launches the game as the engine would (fresh scene, saved progress from that
/// file); Execute(line) runs one typed command and returns what it printed; Main reads commands
/// from standard input.
/// </summary>
public static partial class GameHost
{
    public const string Commands =
        "click <Component>.<Method> [arg]   press a button (Component may be Object/Component)\n" +
        "set <Component>.<field> <value>    type into an input, move a slider, tick a toggle\n" +
        "drag <x> <y> | release             hold the joystick in a direction, let go\n" +
        "sprint on|off                      hold or release the sprint button\n" +
        "wait <seconds>                     let game time pass\n" +
        "show                               the screen's visible texts and the balance\n" +
        "quit";

    /// <summary>True once `quit` was typed or the game called Application.Quit.</summary>
    public static bool QuitRequested { get { return quit || Application.quitRequested; } }

    static bool quit;
    static PointerEventData pointer;

    public static void Main(string[] args)
    {
        string save = "save.prefs";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
            else if (args[i] == "--help") { Console.WriteLine("Host [--save <file>] < commands\n" + Commands); return; }
        }
        Build(save);
        string line;
        while (!QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.Write(Execute(line));
        }
    }

    /// <summary>
    /// Starts the game afresh: engine and statics reset, progress from savePath, settings from
    /// Resources/, prefabs and the scene built, the first frames run.
    /// </summary>
    public static void Build(string savePath)
    {
        RestoreStatics();
        Engine.Reset();
        CnInputManager.Reset();
        quit = false;
        pointer = null;
        PlayerPrefs.FilePath = savePath;

        LoadSettings(Path.Combine(AppContext.BaseDirectory, "Resources"));
        BuildPrefabs();
        BuildScene();
        SceneRoot.SetActive(true);
        Engine.Run(0.1f);
    }

    /// <summary>Runs one typed command; returns what it printed (for show, the screen).</summary>
    public static string Execute(string commandLine)
    {
        TextWriter old = Console.Out, oldError = Console.Error;
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try
        {
            Run(commandLine.Trim());
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            string where = (e.StackTrace ?? "").Split('\n').FirstOrDefault();
            if (!string.IsNullOrEmpty(where)) Console.WriteLine(where.TrimEnd());
        }
        finally
        {
            Console.SetOut(old);
            Console.SetError(oldError);
        }
        return output.ToString();
    }

    static void Run(string line)
    {
        string[] p = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return;
        string rest = p.Length > 1 ? p[1].Trim() : "";
        // An input happens within a frame: the frame then ends (deferred destroys, coroutines
        // waiting a frame), as the next picture of the screen would show it.
        switch (p[0].ToLowerInvariant())
        {
            case "click": Click(rest); Engine.Step(); break;
            case "set": Set(rest); Engine.Step(); break;
            case "drag":
                string[] xy = rest.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                Drag(ParseFloat(xy[0]), ParseFloat(xy[1]));
                Engine.Step();
                break;
            case "release": Release(); Engine.Step(); break;
            case "sprint": Sprint(rest == "on" || rest == "true" || rest == "1"); Engine.Step(); break;
            case "wait": Engine.Run(ParseFloat(rest)); break;
            case "show": Show(); break;
            case "quit": quit = true; break;
            case "help": Console.WriteLine(Commands); break;
            default: Console.WriteLine("unknown command: " + p[0] + "\n" + Commands); break;
        }
    }

    #region Commands
    /// <summary>
    /// What a button press does: the method of the game's component, by reflection (the
    /// stand-ins' own methods are not buttons: no purchase is delivered from here); the argument
    /// is converted to the parameter's type (several arguments are separated by spaces).
    /// </summary>
    static void Click(string rest)
    {
        string[] p = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        int dot = p[0].LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("expected <Component>.<Method>");
        Component c = FindComponent(p[0].Substring(0, dot));
        string name = p[0].Substring(dot + 1);
        string arg = p.Length > 1 ? p[1] : null;

        var flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
        var gameMethods = c.GetType().GetMethods(flags).Where(m => m.DeclaringType.Assembly == typeof(Rider).Assembly).ToList();
        var methods = gameMethods.Where(m => m.Name == name).ToList();
        if (methods.Count == 0) methods = gameMethods.Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
        if (methods.Count == 0) throw new MissingMethodException(c.GetType().Name + " has no method " + name);
        int given = arg == null ? 0 : 1;
        MethodInfo method = methods.OrderBy(m => Math.Abs(m.GetParameters().Length - given)).First();
        ParameterInfo[] ps = method.GetParameters();
        string[] args = arg == null ? new string[0] : ps.Length > 1 ? arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new[] { arg };
        object[] values = ps.Select((q, i) => i < args.Length ? Convert(args[i], q.ParameterType)
            : q.HasDefaultValue ? q.DefaultValue : Default(q.ParameterType)).ToArray();

        // What the store hands back after payment is no button: no product id, no delivery handler.
        Action<string> paid = IapManager.Instance.actionOnProcessPurchase;
        if (args.Any(a => typeof(IapManager).GetFields().Any(f => f.IsLiteral && a == (string)f.GetValue(null)))
            || paid != null && paid.GetInvocationList().Any(d => d.Method == method))
            throw new InvalidOperationException("only the store delivers a purchase");
        object result = method.Invoke(method.IsStatic ? null : c, values);
        if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
        else if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
    }

    /// <summary>
    /// Types into an InputField (then ends the edit), moves a Slider, ticks a Toggle
    /// (each raising its event as the engine does), or sets a plain field or property.
    /// </summary>
    static void Set(string rest)
    {
        string[] p = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        int dot = p[0].LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("expected <Component>.<field> <value>");
        Component c = FindComponent(p[0].Substring(0, dot));
        string name = p[0].Substring(dot + 1), value = p.Length > 1 ? p[1] : "";

        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.IgnoreCase;
        FieldInfo f = c.GetType().GetField(name, flags);
        PropertyInfo prop = f == null ? c.GetType().GetProperty(name, flags) : null;
        if (f == null && prop == null) throw new MissingFieldException(c.GetType().Name + " has no field " + name);
        object current = f != null ? f.GetValue(c) : prop.GetValue(c);
        Type type = f != null ? f.FieldType : prop.PropertyType;

        if (current is InputField)
        {
            var input = (InputField)current;
            input.text = value;
            input.onEndEdit.Invoke(input.text);
            value = input.text;
        }
        else if (current is Slider) { ((Slider)current).value = ParseFloat(value); value = ((Slider)current).value.ToString(CultureInfo.InvariantCulture); }
        else if (current is Toggle) ((Toggle)current).isOn = (bool)Convert(value, typeof(bool));
        else if (f != null) f.SetValue(c, Convert(value, type));
        else prop.SetValue(c, Convert(value, type));
        Console.WriteLine(c.GetType().Name + "." + name + " = " + value);
    }

    /// <summary>
    /// Holds the joystick in a direction: a press on the stick, then a drag that far out, through
    /// the game's joystick (any control scheme); without one on screen, sets the axes by name.
    /// </summary>
    static void Drag(float x, float y)
    {
        var joystick = Active<SimpleJoystick2>();
        Vector2 dir = new Vector2(x, y);
        if (dir.sqrMagnitude > 1) dir = dir.normalized;
        if (joystick == null)
        {
            CnInputManager.SetAxis("Horizontal", dir.x);
            CnInputManager.SetAxis("Vertical", dir.y);
        }
        else
        {
            if (pointer != null) joystick.OnPointerUp(pointer);
            Vector3 stick = joystick.Stick.transform.position;
            Vector2 start = new Vector2(stick.x, stick.y);
            pointer = new PointerEventData { position = start, pressPosition = start };
            joystick.OnPointerDown(pointer);
            pointer.position = start + dir * joystick.MovementRange * 10;
            pointer.delta = pointer.position - start;
            joystick.OnDrag(pointer);
        }
        Console.WriteLine("joystick " + Format(CnInputManager.GetAxis("Horizontal")) + " " + Format(CnInputManager.GetAxis("Vertical")));
    }

    static void Release()
    {
        var joystick = Active<SimpleJoystick2>();
        if (joystick != null && pointer != null) joystick.OnPointerUp(pointer);
        pointer = null;
        CnInputManager.SetAxis("Horizontal", 0);
        CnInputManager.SetAxis("Vertical", 0);
        Console.WriteLine("joystick released");
    }

    static void Sprint(bool on)
    {
        var button = Active<SimpleButton>();
        if (button == null) CnInputManager.SetButton("Jump", on);
        else if (on) button.OnPointerDown(new PointerEventData());
        else button.OnPointerUp(new PointerEventData());
        Console.WriteLine("sprint " + (on ? "on" : "off"));
    }

    /// <summary>
    /// The screen: by hierarchy path, every non-empty Text on an active object, the toggles and
    /// sliders, the disabled buttons, the images filled less than full (bars); then the balance.
    /// </summary>
    static void Show()
    {
        if (AllGameSceneManager.Instance != null)
            Console.WriteLine("screen " + AllGameSceneManager.Instance.currentNameScene + ", mode " + AllGameSceneManager.CurrentMode);
        foreach (GameObject root in Roots())
            foreach (GameObject go in Tree(root, false))
                foreach (Component c in go.GetComponents<Component>())
                {
                    string shown = null;
                    if (c is Text && ((Text)c).enabled && !string.IsNullOrEmpty(((Text)c).text)) shown = ((Text)c).text.Replace("\n", "\\n");
                    else if (c is Button && !((Button)c).interactable) shown = "[disabled]";
                    else if (c is Toggle) shown = ((Toggle)c).isOn ? "[x]" : "[ ]";
                    else if (c is Slider) shown = "[slider " + Format(((Slider)c).value) + "]";
                    else if (c is Image && ((Image)c).enabled && ((Image)c).fillAmount < 1) shown = "[filled " + Format(((Image)c).fillAmount) + "]";
                    if (shown != null) Console.WriteLine(PathOf(go.transform) + ": " + shown);
                }
        if (!string.IsNullOrEmpty(GUI.lastLabel)) Console.WriteLine("GUI label: " + GUI.lastLabel);
        Console.WriteLine("balance " + CurrencyController.GetBalance());
    }
    #endregion

    #region Finding
    /// <summary>
    /// "Type" or "ObjectName/Type" (the object's name or the end of its path): the first match
    /// on an active object, else the first on any object of the scene.
    /// </summary>
    static Component FindComponent(string spec)
    {
        int slash = spec.LastIndexOf('/');
        string objectName = slash < 0 ? null : spec.Substring(0, slash);
        string typeName = spec.Substring(slash + 1);
        Type type = FindType(typeName);
        var found = Roots().SelectMany(r => Tree(r, true)).SelectMany(g => g.GetComponents(type))
            .Where(c => objectName == null || c.gameObject.name == objectName || PathOf(c.transform).EndsWith("/" + objectName))
            .ToList();
        Component best = found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
        if (best == null) throw new ArgumentException("no " + spec + " in the scene");
        return best;
    }

    static Type FindType(string name)
    {
        var types = new[] { typeof(Rider).Assembly, typeof(GameObject).Assembly, typeof(Text).Assembly }.Distinct()
            .SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
        Type type = types.FirstOrDefault(t => t.Name == name || t.FullName == name)
            ?? types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        if (type == null) throw new ArgumentException("unknown component " + name);
        return type;
    }

    static T Active<T>() where T : Component
    {
        return Roots().SelectMany(r => Tree(r, false)).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>The built scene's root first, then every other root object in the scene.</summary>
    static IEnumerable<GameObject> Roots()
    {
        var roots = new List<GameObject>();
        if (SceneRoot != null) roots.Add(SceneRoot);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Transform r = t.root;
            if (!roots.Contains(r.gameObject)) roots.Add(r.gameObject);
        }
        return roots;
    }

    static IEnumerable<GameObject> Tree(GameObject go, bool includeInactive)
    {
        if (go == null || (!includeInactive && !go.activeInHierarchy)) yield break;
        yield return go;
        var children = new List<Transform>();
        foreach (Transform child in go.transform) children.Add(child);
        foreach (Transform child in children)
            foreach (GameObject g in Tree(child.gameObject, includeInactive)) yield return g;
    }

    static string PathOf(Transform t)
    {
        string path = t.name;
        for (t = t.parent; t != null && t.gameObject != SceneRoot; t = t.parent) path = t.name + "/" + path;
        return path;
    }
    #endregion

    #region Values
    static float ParseFloat(string s) { return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

    static string Format(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }

    static object Convert(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t == typeof(bool)) return s == "1" || s == "on" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (typeof(Component).IsAssignableFrom(t)) return FindComponent(s.Contains("/") || s.EndsWith(t.Name) ? s : s + "/" + t.Name);
        if (t == typeof(GameObject)) return FindComponent(s + "/Transform").gameObject;
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>A missing argument: a delegate that does nothing (a callback nobody waits for), else the type's default.</summary>
    static object Default(Type t)
    {
        if (typeof(Delegate).IsAssignableFrom(t))
        {
            MethodInfo invoke = t.GetMethod("Invoke");
            var ps = invoke.GetParameters().Select(q => Expression.Parameter(q.ParameterType)).ToArray();
            Expression body = invoke.ReturnType == typeof(void) ? (Expression)Expression.Empty() : Expression.Default(invoke.ReturnType);
            return Expression.Lambda(t, body, ps).Compile();
        }
        return t.IsValueType ? Activator.CreateInstance(t) : null;
    }
    #endregion

    #region Statics
    static List<KeyValuePair<FieldInfo, object>> statics;

    /// <summary>
    /// A launch starts a new process in the engine: the game's static fields get the values they
    /// had before the first launch (lists and plain objects copied, so each launch starts clean).
    /// </summary>
    static void RestoreStatics()
    {
        if (statics == null)
        {
            statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(Rider).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            }
            return;
        }
        foreach (var s in statics) s.Key.SetValue(null, Copy(s.Value));
    }

    static object Copy(object v)
    {
        if (v == null || v is string || v is Delegate || v is UnityEngine.Object || v.GetType().IsValueType) return v;
        if (v is Array) return ((Array)v).Clone();
        if (v is IList && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), v);
        if (v is IDictionary) return Activator.CreateInstance(v.GetType());
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
    }
    #endregion
}
