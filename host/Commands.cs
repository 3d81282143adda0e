// The start's command loop: delivers a player's input as typed commands and prints what a player
// would see or hear.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    public const float Frame = 1f / 60f;
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public static void Frames(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0; i--)
            Engine.Step(Frame);
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public static bool Run(string line)
    {
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#"))
            return true;
        try
        {
            Execute(a);
        }
        catch (Exception e)
        {
            Exception cause = e is TargetInvocationException ? e.InnerException : e;
            // A mistyped command is the player's; anything else the game threw is logged, as Unity does.
            if (!(e is ArgumentException || e is FormatException || e is IndexOutOfRangeException))
                Engine.errors.Add(cause);
            Console.WriteLine("error: " + cause.Message);
        }
        return !Application.isQuitting;
    }

    static void Execute(string[] a)
    {
        switch (a[0])
        {
            case "wait": Frames(Num(a[1])); break;
            case "tap":
                Pointer(a.Length > 2 ? Ground(a[1], a[2]) : World(a[1]));
                Input.SetMouseButton(true);
                Engine.Step(Frame);
                Input.SetMouseButton(false);
                Engine.Step(Frame);
                break;
            case "hold":
                Pointer(World(a[1]));
                Input.SetMouseButton(true);
                Frames(Num(a[2]));
                Input.SetMouseButton(false);
                Engine.Step(Frame);
                break;
            case "drag":
                Pointer(World(a[1]));
                Input.SetMouseButton(true);
                Engine.Step(Frame);
                Pointer(Ground(a[2], a[3]));
                Frames(1f);
                Input.SetMouseButton(false);
                Engine.Step(Frame);
                break;
            case "key":
            case "holdkey":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                Input.SetKey(key, true);
                Frames(a[0] == "key" ? Frame : Num(a[2]));
                Input.SetKey(key, false);
                Engine.Step(Frame);
                break;
            case "click": Click(Find(a[1])); break;
            case "call": Call(Find(a[1]), a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); break;
            case "slide":
                Find(a[1]).GetComponent<Slider>().value = Num(a[2]);
                Engine.Step(Frame);
                break;
            case "show": Console.Write(Show(Find(a[1]))); break;
            case "postfx": PostFx(a.Skip(1)); break;
            case "scene":
                SceneManager.LoadScene(a[1]);
                Engine.Step(Frame);
                break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    static float Num(string s) => float.Parse(s, inv);

    static Vector3 Ground(string x, string z) => new Vector3(Num(x), 0, Num(z));

    static Vector3 World(string path) => Find(path).transform.position;

    static void Pointer(Vector3 world) => Input.mousePosition = UnityEngine.Camera.main.WorldToScreenPoint(world);

    /// <summary>A scene path such as Canvas/UI/Header; name[2] is the second child of that name.</summary>
    public static GameObject Find(string path)
    {
        Transform t = null;
        foreach (string part in path.Trim('/').Split('/'))
        {
            Match m = Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
            string name = m.Groups[1].Value;
            int nth = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 1;
            var candidates = t == null
                ? SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform)
                : t.Cast<Transform>();
            t = candidates.Where(c => c.name == name).Skip(nth - 1).FirstOrDefault();
            if (t == null)
                throw new ArgumentException("no object at " + path);
        }
        return t.gameObject;
    }

    static void Click(GameObject go)
    {
        var handlers = go.GetComponents<IPointerClickHandler>();
        if (!go.activeInHierarchy)
            throw new ArgumentException(go.name + " is hidden");
        if (handlers.Length == 0)
            throw new ArgumentException(go.name + " takes no click");
        EventSystem.pointerOverUI = true;
        try
        {
            foreach (IPointerClickHandler h in handlers)
                h.OnPointerClick(new PointerEventData(EventSystem.current));
            Engine.Step(Frame);
        }
        finally
        {
            EventSystem.pointerOverUI = false;
        }
    }

    /// <summary>What a control wired to Component.Method, or an animation event, does.</summary>
    static void Call(GameObject go, string target, string arg)
    {
        string[] parts = target.Split('.');
        object obj = parts[0] == "GameObject" ? go : (object)go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (obj == null)
            throw new ArgumentException(go.name + " has no " + parts[0]);
        MethodInfo m = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null)
            throw new ArgumentException(parts[0] + " has no method " + parts[1]);
        object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, inv) };
        m.Invoke(obj, args);
        Engine.Step(Frame);
    }

    /// <summary>Each active object under go with what a player sees or hears of it; hidden ones by
    /// name only.</summary>
    public static string Show(GameObject go)
    {
        var sb = new StringBuilder();
        Show(go, "", sb);
        return sb.ToString();
    }

    static void Show(GameObject go, string indent, StringBuilder sb)
    {
        if (!go.activeSelf)
        {
            sb.Append(indent).Append(go.name).AppendLine(" (hidden)");
            return;
        }
        sb.Append(indent).Append(go.name);
        if (!(go.transform is RectTransform))
            sb.Append(" at ").Append(go.transform.position);
        foreach (Component c in go.GetComponents<Component>())
            sb.Append(Describe(c));
        sb.AppendLine();
        foreach (Transform child in go.transform)
            Show(child.gameObject, indent + "  ", sb);
    }

    static string Describe(Component c)
    {
        string off = c is Behaviour b && !b.enabled ? " (disabled)" : "";
        switch (c)
        {
            case Text t: return " text \"" + t.text + "\"" + (t.color == Color.white ? "" : " " + t.color) + off;
            case Image i: return " image" + (i.sprite != null ? " " + i.sprite.name : "") + " fill " + i.fillAmount.ToString("0.00", inv) + " " + i.color + off;
            case Button bt: return bt.interactable ? " button" : " button (not interactable)";
            case Slider s: return " slider " + s.value.ToString("0.00", inv);
            case AudioSource au: return " audio volume " + au.volume.ToString("0.00", inv) + " last " + (au.lastPlayed?.name ?? "none") + off;
            case Renderer r: return " material " + r.sharedMaterial?.name + " " + r.sharedMaterial?.color
                + string.Concat(r.sharedMaterial?.Floats.Select(f => " " + f.Key + "=" + f.Value.ToString("0.###", inv)) ?? new string[0]);
            case Rigidbody rb: return " spin " + rb.angularVelocity;
            case Animator an: return " animator" + string.Concat(an.parameters.Select(p => " " + p.Key + "=" + p.Value));
            case Animation am: return " animation played " + am.timesPlayed;
            case ParticleSystem ps: return " particles played " + ps.timesPlayed;
            case Transform _: return "";
            default: return off.Length > 0 ? " " + c.GetType().Name + off : "";
        }
    }

    /// <summary>The post-processing library's example: one factory gives a material per shader
    /// name, then is disposed.</summary>
    static void PostFx(System.Collections.Generic.IEnumerable<string> shaders)
    {
        var made = new System.Collections.Generic.List<Material>();
        using (var factory = new MaterialFactory())
        {
            foreach (string name in shaders)
            {
                try
                {
                    Material m = factory.Get(name);
                    bool cached = made.Any(x => ReferenceEquals(x, m));
                    Console.WriteLine(name + ": " + m.name + (cached ? " (cached)" : ""));
                    if (!cached)
                        made.Add(m);
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(name + ": " + e.Message);
                }
            }
        }
        Console.WriteLine("disposed: " + made.Count(m => m == null) + " of " + made.Count + " materials destroyed");
    }
}
