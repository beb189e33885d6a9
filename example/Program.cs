// The start: plays the engine's part and no more. It builds, in code and with blank art, the scene
// and the prefabs that Unity would load from the game's assets, then runs the frame loop on typed
// commands and prints what the game logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every window prefab and the scene's objects with their game components, then gives each
/// unset public reference field of those components a blank child or asset so that it holds
/// something. Program.Main then runs one frame so that Awake and Start run, and reads one command
/// per line from standard input. A command acts on an object by name or path: it opens a window,
/// taps a button, presses a key, prints a subtree, or calls a method or sets a field by reflection.
/// After each command one or more frames of FrameTime run. A failing command prints its error and
/// the loop goes on until end of input or quit.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Seconds per frame, so wait 2 runs Math.Round(2 / (1/30f)) = 60 frames.
    /// </summary>
    public const float FrameTime = 1f / 30;

    /// <summary>
    /// Window prefab names mapped to the component type each one carries. Build makes each entry a
    /// prefab under UI/&lt;name&gt;, the path that UIManagerT.ShowWindow loads.
    /// </summary>
    static readonly Dictionary<string, Type> windows = new Dictionary<string, Type>
    {
        { "IapWindowPanel", typeof(IapInfos) },
        { "RecommenIapPanel", typeof(IapRecommend) },
        { "GoldPackageIapPanel", typeof(IapGoldPackage) },
        { "SpecialIapPanel", typeof(UISpeciaIapPanel) },
        { "NoviceIapPanel", typeof(UINoviceIapPanel) },
        { "ChristmasPanellIapPanel", typeof(UIChristmasPanel) },
        { "TryBikeFreeWindowPanel", typeof(UITryBikeFreeWnd) },
        { "PayBackWindowPanel", typeof(UICommonWnd) },
        { "ShowBike", typeof(UIShowBikeWnd) },
        { "DailyPanel", typeof(UIDailyPanel) },
    };

    /// <summary>Builds the scene and the prefabs, as Unity would load them from the assets.</summary>
    public static void Build()
    {
        foreach (var window in windows)
        {
            var go = new GameObject(window.Key);
            var part = go.AddComponent(window.Value);
            // The shop gets ten pack tiles, one per entry of packNodes, which IapInfos.Start fills
            // from the first entries of the Iap list in order.
            if (part is IapInfos shop)
                shop.packNodes = Enumerable.Range(1, 10).Select(i => Child(go, "pack" + i).AddComponent<IapNode>()).ToArray();
            // The daily panel gets seven day tiles under itemsPanel, named day1 to day7.
            if (part is UIDailyPanel daily)
            {
                daily.itemsPanel = Child(go, "itemsPanel");
                for (int day = 1; day <= 7; day++)
                    Child(daily.itemsPanel, "day" + day).AddComponent<UIDailyItem>();
            }
            // Fill runs after the hand-made children exist, so packNodes and itemsPanel are
            // already set and Fill leaves them alone.
            Fill(go);
            // AddPrefab takes the object off the scene roots, so it runs no frames and
            // GameObject.Find cannot reach it until ShowWindow makes a copy.
            Engine.AddPrefab("UI/" + window.Key, go);
        }
        var floatText = new GameObject("FloatText");
        // The cast holds because every GameObject here gets a RectTransform as its transform.
        floatText.AddComponent<UIFloatNumber>().rectTrans = (RectTransform)floatText.transform;
        Fill(floatText);
        Engine.AddPrefab("FloatText", floatText);

        var scene = new List<GameObject>();
        // Objects made through add stay scene roots, so they take part in every frame.
        Func<string, GameObject> add = name => { var go = new GameObject(name); scene.Add(go); return go; };
        add("IapManager").AddComponent<IapManager>();
        add("SoundManger").AddComponent<SoundManger>();
        var background = add("UIBackground");
        // color is a struct field reached directly, so setting .a changes this Image's own color
        // and the background starts transparent.
        background.AddComponent<Image>().color.a = 0;
        background.AddComponent<UIBackground>();
        // MainPanel gets the UIBackground on the UIBackground object, not a blank one from Fill.
        add("MainPanel").AddComponent<MainPanel>().background = background.GetComponent<UIBackground>();
        add("GaragePanel").AddComponent<GaragePanel>();
        add("GarageInfos").AddComponent<GarageInfos>();
        add("ShowSpecailLevelModel").AddComponent<ShowSpecailLevelModel>();
        var hud = add("HUD").AddComponent<HUD>();
        add("UIAdapater").AddComponent<UIAdapater>().hud = hud;
        add("UIFloatNumberManager").AddComponent<UIFloatNumberManager>();
        add("UIEnergyBar").AddComponent<UIEnergyBar>();
        var fade = add("UIImageFade");
        // UIImageFade's image is the Image on its own object.
        fade.AddComponent<UIImageFade>().image = fade.AddComponent<Image>();
        add("UIMover").AddComponent<UIMover>();
        // Filled last, so the links set above stay and only the remaining gaps get blanks.
        scene.ForEach(Fill);
    }

    /// <summary>
    /// The constructor makes the object a scene root; SetParent takes it off the roots again and
    /// puts it under the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Unset public reference fields of the game's components get blank parts, as a saved scene holds them.
    static void Fill(GameObject go)
    {
        // Only components from the game's own assembly are filled; UI and engine parts keep their
        // defaults. The component list is taken once, so a child made for a field is filled by the
        // recursive call instead.
        foreach (var part in go.GetComponentsInChildren<MonoBehaviour>().Where(p => p.GetType().Assembly == typeof(IapManager).Assembly))
            foreach (var field in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(part) == null))
            {
                var type = field.FieldType;
                // A GameObject or Component field gets a child named after the field. The field
                // then holds that child, its transform for Transform types, or a new component of
                // the field's type on it, and the child is filled in turn. For example, an unset
                // Text txtGold on GarageInfos becomes a child txtGold carrying a Text.
                if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
                {
                    var child = Child(part.gameObject, field.Name);
                    field.SetValue(part, type == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(type) ? child.transform : child.AddComponent(type));
                    Fill(child);
                }
                else if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
                {
                    var art = Array.CreateInstance(type.GetElementType(), 2);
                    for (int i = 0; i < art.Length; i++) art.SetValue(Blank(type.GetElementType(), field.Name + i), i);
                    field.SetValue(part, art);
                }
                else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                    field.SetValue(part, Blank(type, field.Name));
            }
    }

    /// <summary>
    /// The type needs a public parameterless constructor; the object made here joins no scene.
    /// </summary>
    static UnityEngine.Object Blank(Type type, string name)
    {
        var art = (UnityEngine.Object)Activator.CreateInstance(type);
        art.name = name;
        return art;
    }
}

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        // This first frame comes before any command, so every scene component has run Awake and
        // Start and MainPanel has opened the daily panel.
        Engine.Frame(Scene.FrameTime);
        string line;
        // Stops at end of input or at a line reading quit, with spaces around it ignored.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown by an invoked method in
                // TargetInvocationException, so the inner message is the one printed.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    static void Run(string[] words)
    {
        // A blank line runs no frame.
        if (words.Length == 0) return;
        // Every command but wait advances one frame, so a new window's Start and each Update have
        // run before the next command.
        int frames = 1;
        switch (words[0])
        {
            case "open": TSingleton<UIManagerT>.Singleton.ShowWindow(words[1]); break;
            // Listeners added with AddListener run at once; the frame that follows lets their
            // effects play out.
            case "tap": Find(words[1]).GetComponent<Button>().onClick.Invoke(); break;
            case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
            // wait takes seconds: wait 0.5 gives Math.Round(0.5 * 30) = 15 frames, and wait 0 runs
            // none.
            case "wait": frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Scene.FrameTime); break;
            // show prints the subtree under a path, indenting children two spaces per level.
            case "show": Show(Find(words[1]).transform, ""); break;
            // Any other first word is an object path, followed by a member name and its arguments.
            // For example, GaragePanel Refresh 2 parses "2" as an int and runs
            // GaragePanel.Refresh(2).
            default: Call(Find(words[0]), words[1], words.Skip(2).ToArray()); break;
        }
        for (int i = 0; i < frames; i++) Engine.Frame(Scene.FrameTime);
    }

    static GameObject Find(string path)
    {
        var go = GameObject.Find(path);
        // GameObject.Find gives null for an unknown path; throwing here turns that into a readable
        // error line.
        if (go == null) throw new ArgumentException("no object " + path);
        return go;
    }

    // Calls a public method of a component on the object, or sets a public field.
    static void Call(GameObject go, string member, string[] args)
    {
        // Only components on the object itself are searched, not those on its children, in the
        // order they were added; the first match wins.
        foreach (var part in go.GetComponentsInChildren<MonoBehaviour>().Where(p => p.gameObject == go))
        {
            // Takes the first public method of that name with at least as many parameters as
            // arguments. Parameters past the given arguments take their declared defaults, and a
            // parameter without a default makes Invoke fail.
            var method = part.GetType().GetMethods().FirstOrDefault(m => m.Name == member && m.GetParameters().Length >= args.Length);
            if (method != null)
            {
                var parameters = method.GetParameters();
                method.Invoke(part, parameters.Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray());
                return;
            }
            // With no such method, a public field of that name takes the first argument; with no
            // argument given, the index fails.
            var field = part.GetType().GetField(member);
            if (field != null)
            {
                field.SetValue(part, Parse(args[0], field.FieldType));
                return;
            }
        }
        throw new ArgumentException("no " + member + " on " + go.name);
    }

    /// <summary>
    /// A Vector3 takes three comma-separated numbers such as 1,2.5,0, and an enum takes a member
    /// name. Anything else goes through Convert.ChangeType with the invariant culture, so decimals
    /// use a dot.
    /// </summary>
    static object Parse(string text, Type type)
    {
        if (type == typeof(Vector3))
        {
            var v = text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints one line per object, then its children depth first. The (inactive) mark follows the
    /// object's own flag only, so children of an inactive parent print without it.
    /// </summary>
    static void Show(Transform t, string indent)
    {
        var go = t.gameObject;
        var line = indent + go.name + (go.activeSelf ? "" : " (inactive)") + " pos " + t.localPosition + " scale " + t.localScale;
        var text = go.GetComponent<Text>();
        if (text != null) line += " text \"" + text.text + "\"";
        var graphic = go.GetComponent<Graphic>();
        // Text derives from Graphic here, so a Text line also shows its alpha.
        if (graphic != null) line += " alpha " + graphic.color.a + (graphic.enabled ? "" : " (disabled)");
        var slider = go.GetComponent<Slider>();
        if (slider != null) line += " value " + slider.value;
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
