using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The commands the start reads, one a line: they act as a player's finger and eyes would.
static class Commands
{
    const int DragSteps = 10;

    public static void Run(string line)
    {
        var sp = line.IndexOf(' ');
        var cmd = sp < 0 ? line : line.Substring(0, sp);
        var rest = sp < 0 ? string.Empty : line.Substring(sp + 1).Trim();
        var a = Split(rest);
        switch (cmd)
        {
            case "click": Click(Unquote(rest)); break;
            case "tap": Pointer(Cell(a, 0), null); break;
            case "drag": Pointer(Cell(a, 0), Cell(a, 2)); break;
            case "slide": Slide(a[0], float.Parse(a[1], CultureInfo.InvariantCulture)); break;
            case "scroll": Input.SetAxis("Mouse ScrollWheel", float.Parse(a[0], CultureInfo.InvariantCulture)); break;
            case "type": GUI.Type(a[0], string.Join(" ", a.Skip(1))); break;
            case "wait": for (int i = int.Parse(a[0]); i > 0; i--) EngineHost.Frame(); break;
            case "show": Show(); break;
            case "map": Map(); break;
            case "pause": EngineHost.SendPause(true); EngineHost.Frame(); EngineHost.SendPause(false); break;
            default: Console.WriteLine("error: unknown command '" + cmd + "'"); break;
        }
    }

    // Words split at spaces; "double quotes" keep spaces.
    static string[] Split(string s)
    {
        return Regex.Matches(s, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
    }

    static string Unquote(string s)
    {
        return s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
    }

    // NAME, "Parent/NAME" (an ancestor's name, for two objects of one name) and a "#N" suffix (the
    // Nth visible match, from 1) pick an object; only objects a player could see count.
    static List<T> Find<T>(string name) where T : Component
    {
        var index = 0;
        var m = Regex.Match(name, "^(.*)#(\\d+)$");
        if (m.Success) { name = m.Groups[1].Value; index = int.Parse(m.Groups[2].Value); }
        var path = name.Split('/');
        var found = Object.FindObjectsOfType<T>().Where(c => Matches(c.transform, path) && Shown(c)).ToList();
        if (index > 0) found = found.Skip(index - 1).Take(1).ToList();
        return found;
    }

    static bool Matches(Transform t, string[] path)
    {
        if (t.name != path[path.Length - 1]) return false;
        var i = path.Length - 2;
        for (var p = t.parent; p != null && i >= 0; p = p.parent)
            if (p.name == path[i]) i--;
        return i < 0;
    }

    // Active, and not inside a hidden panel (panels hide by moving off screen) or an inactive GUI state.
    public static bool Shown(Component c)
    {
        if (!c.gameObject.activeInHierarchy) return false;
        for (var t = c.transform; t != null; t = t.parent)
        {
            var panel = t.GetComponent<GuiPanel>();
            if (panel != null && !panel.IsVisible) return false;
            var state = t.GetComponent<GuiState>();
            if (state != null && (GuiBs.Instance == null || GuiBs.Instance.StateHandler != state)) return false;
        }
        return true;
    }

    static void Click(string name)
    {
        var buttons = Find<Button>(name);
        var button = buttons.LastOrDefault(b => b.interactable); // the latest made is drawn on top
        if (button != null)
            button.onClick.Invoke();
        else if (buttons.Count > 0)
            Console.WriteLine("error: button '" + name + "' is not interactable");
        else if (GUI.DrawnLabels.Contains(name))
            GUI.Click(name);
        else
            Console.WriteLine("error: no visible button '" + name + "'");
    }

    static void Slide(string name, float value)
    {
        var slider = Find<Slider>(name).LastOrDefault();
        if (slider == null) Console.WriteLine("error: no visible slider '" + name + "'");
        else slider.value = value;
    }

    static Camera Cam
    {
        get { return CameraCtrl.Instance != null ? CameraCtrl.Instance.CachedCamera : Camera.main; }
    }

    // Cell (column, row) covers world [column, column + 1) x [row, row + 1): its centre on screen.
    static Vector2 Cell(string[] a, int i)
    {
        var world = new Vector3(int.Parse(a[i]) + 0.5f, int.Parse(a[i + 1]) + 0.5f, 0f);
        return Cam.WorldToScreenPoint(world);
    }

    // A tap (to == null) or a drag. Over an object with pointer handlers (map icons on the world
    // canvas) the EventSystem's events go to it and the map doesn't see the press, as in Unity;
    // elsewhere the mouse is pressed in one frame and released in the next, moving in between.
    static void Pointer(Vector2 from, Vector2? to)
    {
        var target = HandlerAt(from);
        if (target != null) { Handlers(target, from, to); return; }
        Input.SetMousePosition(from);
        Input.SetMouseButton(0, true);
        EngineHost.Frame();
        if (to != null)
            for (int i = 1; i <= DragSteps; i++)
            {
                Input.SetMousePosition(from + (to.Value - from) * ((float)i / DragSteps));
                EngineHost.Frame();
            }
        Input.SetMouseButton(0, false);
        EngineHost.Frame();
    }

    // The nearest active pointer-handler object within one cell of the point.
    static GameObject HandlerAt(Vector2 screen)
    {
        var cam = Cam;
        if (cam == null) return null;
        var world = (Vector2)cam.ScreenToWorldPoint(screen);
        return Object.FindObjectsOfType<MonoBehaviour>()
            .Where(b => b is IEventSystemHandler && b.isActiveAndEnabled)
            .Select(b => b.gameObject)
            .Where(g => Vector2.Distance((Vector2)g.transform.position, world) <= 1f)
            .OrderBy(g => Vector2.Distance((Vector2)g.transform.position, world))
            .FirstOrDefault();
    }

    static void Handlers(GameObject target, Vector2 from, Vector2? to)
    {
        var e = new PointerEventData(EventSystem.current) { pointerId = -1, position = from, pressPosition = from };
        Send<IInitializePotentialDragHandler>(target, h => h.OnInitializePotentialDrag(e));
        EngineHost.Frame();
        if (to == null)
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(e));
        else
        {
            Send<IBeginDragHandler>(target, h => h.OnBeginDrag(e));
            for (int i = 1; i <= DragSteps; i++)
            {
                var p = from + (to.Value - from) * ((float)i / DragSteps);
                e.delta = p - e.position;
                e.position = p;
                Send<IDragHandler>(target, h => h.OnDrag(e));
                EngineHost.Frame();
            }
            Send<IEndDragHandler>(target, h => h.OnEndDrag(e));
        }
        EngineHost.Frame();
    }

    static void Send<T>(GameObject target, Action<T> call) where T : class
    {
        foreach (var c in target.GetComponents<MonoBehaviour>())
            if (c is T h) call(h);
    }

    // The map, top row first: each country's cells by its letter (as `show` lists them), water '~'.
    static void Map()
    {
        if (Game.View == null || Game.World == null) { Console.WriteLine("error: no game"); return; }
        var countries = Game.World.CountryCtrls.Select(c => c.LandId).ToList();
        var size = Game.MapCore.Size;
        for (int row = size.row - 1; row >= 0; row--)
        {
            var line = new char[size.column];
            for (int col = 0; col < size.column; col++)
            {
                int id = Game.MapCore.GetLandId(row, col), i = countries.IndexOf(id);
                line[col] = i >= 0 ? (char)('A' + i) : Game.World.IsWaterLandId(id) ? '~' : '.';
            }
            Console.WriteLine(row.ToString("D2") + " " + new string(line));
        }
    }

    static void Show()
    {
        Console.WriteLine("scene: " + Scenes.Current);
        foreach (var t in Object.FindObjectsOfType<Text>())
            if (Shown(t) && !string.IsNullOrEmpty(t.text))
                Console.WriteLine("text " + t.name + ": " + t.text.Replace("\n", "\\n"));
        foreach (var label in GUI.DrawnLabels)
            Console.WriteLine("gui: " + label.Replace("\n", "\\n"));
        var buttons = Object.FindObjectsOfType<Button>().Where(b => Shown(b) && b.interactable).Select(b => b.name);
        Console.WriteLine("buttons: " + string.Join(" ", buttons));
        // A diplomacy dialog is told apart by its panel (its caption is art in the prefab).
        foreach (var d in Object.FindObjectsOfType<GuiDialog>().Where(Shown))
            Console.WriteLine("dialog: " + d.name);
        foreach (var h in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b is IEventSystemHandler && b.isActiveAndEnabled))
            Console.WriteLine("icon " + h.GetType().Name + " at " + (int)h.transform.position.x + " " + (int)h.transform.position.y);
        if (Game.View == null || Game.World == null) return;
        Console.WriteLine("turn: " + Game.Time.Turn + " state: " + Game.Fsm.State);
        var cam = Cam;
        if (cam != null)
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera: {0:0.#} {1:0.#} zoom {2:0.#}", cam.transform.position.x, cam.transform.position.y, cam.orthographicSize));
        var letter = 'A';
        foreach (var c in Game.World.CountryCtrls)
        {
            var r = c.Resources;
            Console.WriteLine((c == Game.World.Player ? "* " : "  ") + letter++ + " land " + c.LandId + " " + c.LandName
                + " land=" + r.Get_Cs_Land() + " soldiers=" + r.Cs_Soldiers + " farmers=" + r.Get_Cs_Farmers()
                + " food=" + r.Cs_Foodstorage);
        }
    }
}
