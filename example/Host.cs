// Part of the host that plays the Unity player's part: start-up and the commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Host
{
    /// <summary>
    /// Most commands run this many frames afterwards so their effects settle before the next
    /// command.
    /// </summary>
    const int Frames = 5;
    /// <summary>
    /// This text is printed for any command whose name or arguments fail the case guards.
    /// </summary>
    const string Usage = "usage: tap NAME [N] | drag NAME X Y | touch X Y SECONDS | key escape | wait SECONDS | offline | online | lang CODE | move NAME X Y | push NAME VX VY | show [NAME [N]]";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// This flag makes sure UnityHost.Quit is sent only once per run.
    /// </summary>
    static bool quitSent;

    /// <summary>
    /// The invariant culture is set first, so numbers parse and print with a dot. Every scene is
    /// registered before the first load. Bootstrap's objects get one frame, then Start is loaded
    /// and two more frames run.
    /// </summary>
    public static void Start(string dataPath)
    {
        CultureInfo.DefaultThreadCurrentCulture = Inv;
        CultureInfo.CurrentCulture = Inv;
        Directory.CreateDirectory(dataPath);
        quitSent = false;
        UnityHost.Reset();
        Screen.SetResolution(Make.ScreenWidth, Make.ScreenHeight, true);
        UnityHost.SetDataPath(dataPath);
        UnityHost.SetOnline(true);
        Prefabs.Register();
        UnityHost.RegisterScene("Start", StartScene.Build);
        UnityHost.RegisterScene("OutDoor", OutDoorScene.Build);
        UnityHost.RegisterScene("Map", MapScene.Build);
        UnityHost.RegisterScene("Garage", GarageScene.Build);
        UnityHost.RegisterScene("City", CityScene.Build);
        UnityHost.RegisterScene("Race", CityScene.Build);
        UnityHost.RegisterScene("TestRace", CityScene.Build);
        Bootstrap.Build();
        UnityHost.RunFrame();
        SceneManager.LoadScene("Start");
        Run(2);
    }

    /// <summary>
    /// Command returns false once the game has asked to quit. Blank lines and lines starting with #
    /// only check for quitting. Each case guard checks the argument count and number format, so a
    /// bad command falls to the usage text.
    /// </summary>
    public static bool Command(string line)
    {
        var args = Split(line);
        if (args.Count == 0 || args[0].StartsWith("#"))
            return !Quitting();
        int n = args.Count;
        switch (args[0])
        {
            // The index is 1-based. Index gives 0 for anything that is not a plain digit string,
            // so "tap Play 0" or "tap Play x" prints the usage text.
            case "tap" when n == 2 || n == 3 && Index(args[2]) > 0:
                Tap(args[1], n == 3 ? Index(args[2]) : 1);
                break;
            case "drag" when n == 4 && Nums(args, 2):
                Drag(args[1], new Vector2(Num(args[2]), Num(args[3])));
                break;
            case "touch" when n == 4 && Nums(args, 1):
                // The touch holds at one point for the given seconds, then releases there.
                UnityHost.SetPointer(new Vector2(Num(args[1]), Num(args[2])), true);
                UnityHost.RunSeconds(Num(args[3]));
                UnityHost.SetPointer(new Vector2(Num(args[1]), Num(args[2])), false);
                Run(Frames);
                break;
            case "key" when n == 2 && args[1] == "escape":
                UnityHost.PressKey(KeyCode.Escape);
                Run(Frames);
                break;
            case "wait" when n == 2 && Nums(args, 1):
                UnityHost.RunSeconds(Num(args[1]));
                break;
            // offline and online share one body; the command name alone decides the flag.
            case "offline" when n == 1:
            case "online" when n == 1:
                UnityHost.SetOnline(args[0] == "online");
                Run(Frames);
                break;
            case "lang" when n == 2:
                I2.Loc.LocalizationManager.CurrentLanguageCode = args[1];
                Run(Frames);
                break;
            case "move" when n == 4 && Nums(args, 2):
            case "push" when n == 4 && Nums(args, 2):
                // move keeps the object's z. push replaces the Rigidbody2D's velocity.
                var go = FindObject(args[1], 1);
                if (go == null)
                    Console.WriteLine(args[0] + ": no active object " + args[1]);
                else if (args[0] == "move")
                    go.transform.position = new Vector3(Num(args[2]), Num(args[3]), go.transform.position.z);
                else if (go.GetComponent<Rigidbody2D>() == null)
                    Console.WriteLine("push: " + args[1] + " has no Rigidbody2D");
                else
                    go.GetComponent<Rigidbody2D>().velocity = new Vector2(Num(args[2]), Num(args[3]));
                Run(Frames);
                break;
            case "show" when n == 1:
                // ToArray takes a snapshot of the roots, so objects created during printing do not
                // disturb the loop.
                foreach (var root in UnityHost.RootObjects().ToArray())
                    ShowTree(root.transform, "");
                Run(Frames);
                break;
            case "show" when n == 2 || n == 3 && Index(args[2]) > 0:
                ShowObject(args[1], n == 3 ? Index(args[2]) : 1);
                Run(Frames);
                break;
            default:
                Console.WriteLine(Usage);
                Run(Frames);
                break;
        }
        return !Quitting();
    }

    // The player sends OnApplicationQuit once the game has asked to quit.
    static bool Quitting()
    {
        // Quit runs once, the first time a request is seen.
        if (UnityHost.quitRequested && !quitSent)
        {
            quitSent = true;
            UnityHost.Quit();
        }
        return UnityHost.quitRequested;
    }

    static void Run(int frames)
    {
        // Running stops early once quit is requested.
        for (int i = 0; i < frames && !UnityHost.quitRequested; i++)
            UnityHost.RunFrame();
    }

    static float Num(string s)
    {
        // Num throws on bad text, so it is called only after Nums has checked the same arguments.
        return float.Parse(s, Inv);
    }

    static bool Nums(List<string> args, int from)
    {
        // Every argument from index from to the end must parse as a float.
        return args.Skip(from).All(a => float.TryParse(a, NumberStyles.Float, Inv, out _));
    }

    static int Index(string s)
    {
        // NumberStyles.None rejects signs and spaces, so "-1" and " 2" both give 0.
        return int.TryParse(s, NumberStyles.None, Inv, out int i) ? i : 0;
    }

    /// <summary>
    /// Words are split on whitespace, and a double quote starting a word takes everything up to the
    /// next quote. For example, tap "Play Button" 2 gives tap, Play Button and 2. An unclosed quote
    /// takes the rest of the line, and "" gives an empty argument.
    /// </summary>
    static List<string> Split(string line)
    {
        var args = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (char.IsWhiteSpace(line[i]))
            {
                i++;
                continue;
            }
            int end;
            if (line[i] == '"')
            {
                end = line.IndexOf('"', i + 1);
                if (end < 0)
                    end = line.Length;
                args.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
                continue;
            }
            end = i;
            while (end < line.Length && !char.IsWhiteSpace(line[end]))
                end++;
            args.Add(line.Substring(i, end - i));
            i = end;
        }
        return args;
    }

    /// <summary>
    /// Active walks depth-first in hierarchy order and skips an inactive object together with its
    /// whole subtree.
    /// </summary>
    static IEnumerable<GameObject> Active(Transform t)
    {
        if (!t.gameObject.activeInHierarchy)
            yield break;
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
            foreach (var go in Active(t.GetChild(i)))
                yield return go;
    }

    /// <summary>
    /// This returns the index-th active object with that name, counted from 1 in depth-first order
    /// over all roots.
    /// </summary>
    static GameObject FindObject(string name, int index)
    {
        return UnityHost.RootObjects().ToArray().SelectMany(r => Active(r.transform))
            .Where(g => g.name == name).Skip(index - 1).FirstOrDefault();
    }

    static Vector2 ScreenOf(GameObject go)
    {
        return ScreenOf(go.transform, go.transform.position);
    }

    // Overlay canvases (UI outside the cameras) are laid out in screen pixels around the screen centre.
    static Vector2 ScreenOf(Transform t, Vector3 p)
    {
        // On an overlay, or with no main camera, the offset from the root is divided by the root's
        // scale and moved to the screen centre. For example, with the root at the origin, scale 1,
        // p = (100, 50) and a 1280 by 720 screen, the result is (740, 410).
        var root = t.root;
        if (Overlay(t) || Camera.main == null)
        {
            // A zero root scale is treated as 1 to avoid dividing by zero.
            float scale = root.localScale.x == 0 ? 1 : root.localScale.x;
            return new Vector2((p.x - root.position.x) / scale + Screen.width / 2f, (p.y - root.position.y) / scale + Screen.height / 2f);
        }
        var s = Camera.main.WorldToScreenPoint(p);
        return new Vector2(s.x, s.y);
    }

    static bool Overlay(Transform t)
    {
        // An object counts as overlay when any canvas is on it or above it and its root has no
        // Camera.
        return t.root.GetComponent<Camera>() == null && Canvases(t).Any();
    }

    static IEnumerable<Canvas> Canvases(Transform t)
    {
        for (; t != null; t = t.parent)
            foreach (var canvas in t.GetComponents<Canvas>())
                yield return canvas;
    }

    // What Unity's EventSystem hits at a screen point: the topmost UI graphic that takes raycasts
    // (overlay canvases over the cameras' canvases, later in the hierarchy over earlier), else,
    // where the camera has a physics raycaster, the collider nearest the camera.
    static GameObject Hit(Vector2 point)
    {
        // A later hit in depth-first order replaces an earlier one, except that a non-overlay
        // object never replaces an overlay hit.
        GameObject hit = null;
        foreach (var go in UnityHost.RootObjects().ToArray().SelectMany(r => Active(r.transform)))
            if (Raycastable(go) && Inside(go, point) && (hit == null || Overlay(go.transform) || !Overlay(hit.transform)))
                hit = go;
        var raycaster = Camera.main == null ? null : Camera.main.GetComponent<PhysicsRaycaster>();
        // A UI hit always wins. Colliders are tried only when the main camera has an enabled
        // physics raycaster.
        if (hit != null || raycaster == null || !raycaster.enabled)
            return hit;
        var world = Camera.main.ScreenToWorldPoint(new Vector3(point.x, point.y, 0));
        if (raycaster is Physics2DRaycaster)
            return Physics2D.RaycastAll(world, Vector2.zero).Select(h => h.collider.gameObject).OrderBy(g => g.transform.position.z).FirstOrDefault();
        // The 3D case casts one ray along +z from the point's world position.
        return Physics.Raycast(world, Vector3.forward, out RaycastHit hit3D) ? hit3D.collider.gameObject : null;
    }

    // A graphic on enabled canvases, with no CanvasGroup above it that lets raycasts through.
    static bool Raycastable(GameObject go)
    {
        // The object needs an enabled Graphic that is a raycast target, at least one canvas above
        // it, and no disabled canvas on the way up.
        if (!go.GetComponents<UnityEngine.UI.Graphic>().Any(g => g.enabled && g.raycastTarget) || !Canvases(go.transform).Any()
            || Canvases(go.transform).Any(c => !c.enabled))
            return false;
        for (var t = go.transform; t != null; t = t.parent)
            if (t.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.blocksRaycasts))
                return false;
        return true;
    }

    static bool Inside(GameObject go, Vector2 point)
    {
        // Only RectTransforms can contain a point; other objects are never inside.
        if (!(go.transform is RectTransform t))
            return false;
        var rect = t.rect;
        // Two opposite rect corners are converted to screen space, then sorted into min and max,
        // so flipped or negative scales still give a valid box.
        var a = ScreenOf(t, t.TransformPoint(new Vector3(rect.x, rect.y, 0)));
        var b = ScreenOf(t, t.TransformPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 0)));
        var min = new Vector2(Math.Min(a.x, b.x), Math.Min(a.y, b.y));
        var max = new Vector2(Math.Max(a.x, b.x), Math.Max(a.y, b.y));
        // A full-screen overlay (an open popup's backdrop) covers the scene off the screen too.
        if (Overlay(t) && min.x <= 0 && min.y <= 0 && max.x >= Screen.width && max.y >= Screen.height)
            return true;
        return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
    }

    static GameObject Handler<T>(GameObject target)
    {
        // The search climbs from the target to the nearest ancestor, itself included, that has an
        // active handler of type T.
        for (var t = target.transform; t != null; t = t.parent)
            if (Handlers<T>(t.gameObject).Any())
                return t.gameObject;
        return null;
    }

    static T[] Handlers<T>(GameObject go)
    {
        // Components that are not Behaviours always count. Behaviours count only when active and
        // enabled.
        return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToArray();
    }

    static void Send<T>(GameObject target, PointerEventData data, Action<T, PointerEventData> call)
    {
        // A null target, or no handler up the chain, sends nothing.
        var go = target == null ? null : Handler<T>(target);
        if (go == null)
            return;
        foreach (var handler in Handlers<T>(go))
        {
            // Each handler's exception is logged, so one failing handler does not stop the ones
            // after it.
            try
            {
                call(handler, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    static PointerEventData Pointer(Vector2 position)
    {
        // Each event uses the left button, with press and current position both at the touch
        // point.
        return new PointerEventData(EventSystem.current)
        {
            position = position,
            pressPosition = position,
            button = PointerEventData.InputButton.Left,
        };
    }

    static GameObject Target(string verb, string name, int index)
    {
        var go = FindObject(name, index);
        if (go == null)
            Console.WriteLine(verb + ": no active object " + name + (index > 1 ? " " + index : ""));
        else if (EventSystem.current == null)
        {
            Console.WriteLine(verb + ": the EventSystem is off, " + name + " gets nothing");
            go = null;
        }
        return go;
    }

    // The touch lands where the object is; the events go to what is hit there.
    static void Tap(string name, int index)
    {
        // The tap is aimed at the named object's screen point, but events go to whatever Hit finds
        // there, so an open popup over the object takes the touch. Down and up are one frame
        // apart.
        var go = Target("tap", name, index);
        if (go != null)
        {
            var pos = ScreenOf(go);
            go = Hit(pos);
            // With nothing hit, the pointer is still pressed and released, and Send ignores the
            // null target.
            if (go == null)
                Console.WriteLine("tap: nothing takes a touch at " + name + " (" + F(pos.x) + ", " + F(pos.y) + ")");
            var data = Pointer(pos);
            UnityHost.SetPointer(pos, true);
            Send<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter(d));
            Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            UnityHost.RunFrame();
            UnityHost.SetPointer(pos, false);
            // If a down handler deactivated the hit object, it gets no up, click or exit.
            if (go != null && go.activeInHierarchy)
            {
                Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
                Send<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
                Send<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit(d));
            }
        }
        Run(Frames);
    }

    static void Drag(string name, Vector2 to)
    {
        // A drag always uses the first match, and its events go to that object itself rather than
        // to what is hit.
        var go = Target("drag", name, 1);
        if (go != null)
        {
            var from = ScreenOf(go);
            var data = Pointer(from);
            UnityHost.SetPointer(from, true);
            Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
            UnityHost.RunFrame();
            Send<IBeginDragHandler>(go, data, (h, d) => h.OnBeginDrag(d));
            // The finger moves in ten steps, then rests on the point while the dragged object catches up.
            const int steps = 10;
            var last = from;
            // There are 35 iterations. Steps 1 to 10 move a tenth of the way each, and steps 11 to
            // 35 stay at the target because Min caps the fraction at 1, so their delta is zero.
            // For example, from (0, 0) to (100, 0) each moving step adds (10, 0).
            for (int i = 1; i <= steps + 25; i++)
            {
                var pos = Vector2.Lerp(from, to, System.Math.Min(i / (float)steps, 1f));
                UnityHost.SetPointer(pos, true);
                data.position = pos;
                data.delta = pos - last;
                last = pos;
                Send<IDragHandler>(go, data, (h, d) => h.OnDrag(d));
                UnityHost.RunFrame();
            }
            data.delta = Vector2.zero;
            Send<IEndDragHandler>(go, data, (h, d) => h.OnEndDrag(d));
            UnityHost.SetPointer(to, false);
            Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
        }
        // One second of play runs after every drag, even when the object was not found.
        UnityHost.RunSeconds(1);
    }

    static string F(float v)
    {
        // F prints at most two decimals with a dot: 3.14159 gives "3.14" and 2 gives "2".
        return v.ToString("0.##", Inv);
    }

    /// <summary>
    /// ShowTree prints only active objects, each with its world and screen position, and indents
    /// each child level by two spaces.
    /// </summary>
    static void ShowTree(Transform t, string indent)
    {
        if (!t.gameObject.activeInHierarchy)
            return;
        var p = t.position;
        var s = ScreenOf(t.gameObject);
        Console.WriteLine(indent + t.name + "  (" + F(p.x) + ", " + F(p.y) + ")  screen (" + F(s.x) + ", " + F(s.y) + ")");
        for (int i = 0; i < t.childCount; i++)
            ShowTree(t.GetChild(i), indent + "  ");
    }

    static void ShowObject(string name, int index)
    {
        var go = FindObject(name, index);
        if (go == null)
        {
            Console.WriteLine("show: no active object " + name + (index > 1 ? " " + index : ""));
            return;
        }
        Console.WriteLine(go.name + " tag=" + go.tag + " layer=" + go.layer + " children=" + go.transform.childCount);
        foreach (var c in go.GetComponents<Component>())
        {
            Console.WriteLine("  " + c.GetType().FullName);
            // Public instance fields and readable properties are printed. Indexers, properties
            // declared on Component or Object, and material and materials are skipped.
            var flags = BindingFlags.Instance | BindingFlags.Public;
            foreach (var f in c.GetType().GetFields(flags))
                Console.WriteLine("    " + f.Name + " = " + Value(() => f.GetValue(c)));
            foreach (var p in c.GetType().GetProperties(flags))
            {
                var declared = p.DeclaringType;
                if (p.GetIndexParameters().Length > 0 || !p.CanRead || declared == typeof(Component) || declared == typeof(UnityEngine.Object)
                    || p.Name == "material" || p.Name == "materials")
                    continue;
                Console.WriteLine("    " + p.Name + " = " + Value(() => p.GetValue(c)));
            }
        }
    }

    /// <summary>
    /// Reflection wraps a getter's exception in another exception, so the inner one's type is shown
    /// when there is one.
    /// </summary>
    static string Value(Func<object> get)
    {
        try
        {
            return Format(get(), 0);
        }
        catch (Exception e)
        {
            return "<" + (e.InnerException ?? e).GetType().Name + ">";
        }
    }

    /// <summary>
    /// A destroyed Unity object tests false and prints as null. Lists expand only at the top level,
    /// showing up to 12 items; 15 items print the first 12 and then ", ... 15 in all". Nested lists
    /// fall through to the later cases.
    /// </summary>
    static string Format(object value, int depth)
    {
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.Object o:
                return o ? o.name + " (" + o.GetType().Name + ")" : "null";
            case string s:
                return "\"" + s + "\"";
            case float f:
                return F(f);
            case Delegate d:
                return "[" + d.GetInvocationList().Length + " listeners]";
            case IEnumerable items when depth == 0:
                var list = items.Cast<object>().ToList();
                return "[" + string.Join(", ", list.Take(12).Select(i => Format(i, 1))) + (list.Count > 12 ? ", ... " + list.Count + " in all" : "") + "]";
            case IFormattable formattable:
                // Vectors, numbers and other formattable values print with the invariant culture.
                return formattable.ToString(null, Inv);
            default:
                return value.ToString();
        }
    }
}
