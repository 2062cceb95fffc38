// The host: points the game's settings at this machine, builds the scenes by name (Scenes), and carries out
// the typed commands: click, tap, hold, drag, swipe, wait, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>Press and release handlers of hold buttons, wired as the scene's event triggers were.</summary>
    public static readonly Dictionary<GameObject, (UnityAction down, UnityAction up)> Holds = new Dictionary<GameObject, (UnityAction, UnityAction)>();

    /// <summary>The network-time server on loopback that NetworkTime asks.</summary>
    public readonly NetworkTimeServer TimeServer = new NetworkTimeServer();

    public Host(string saveFolder)
    {
        Engine.Reset();
        Holds.Clear();
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        Resources.PrefabProvider = Scenes.Prefab;
        SceneManager.SceneBuilder = Scenes.Build;
        NetworkTime.server = "127.0.0.1";
        NetworkTime.port = TimeServer.Start();
        InternetConnectionChecker.pingAddress = "127.0.0.1";
    }

    public void Start()
    {
        SceneManager.LoadScene("Start");
        Engine.Run(0.5f);
    }

    public void Stop()
    {
        TimeServer.Stop();
    }

    public string Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        string arg = words.Length > 1 ? words[1] : null;
        // click, tap and show take the rest of the line as the path (the worlds' names hold a space); hold its last word, when a number, as the seconds
        bool timed = words[0] == "hold" && words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
        string path = words.Length > 1 ? string.Join(" ", words, 1, words.Length - (timed ? 2 : 1)) : null;
        GameObject target = path == null ? null : Engine.Find(path);
        switch (words[0])
        {
            case "click":
                if (target == null) return Missing(path);
                Button button = target.GetComponent<Button>();
                if (button == null) return "error: " + path + " is not a button\n";
                if (!target.activeInHierarchy || !button.interactable || target.GetComponentInParent<Canvas>()?.enabled == false) return path + " is not interactable\n";
                button.onClick.Invoke();
                Engine.Frame();
                return "";
            case "tap":
                if (target == null) return Missing(path);
                Engine.Touch(target, TouchPhase.Began);
                Engine.Frame();
                Engine.Touch(target, TouchPhase.Ended);
                Engine.Frame();
                return "";
            case "hold":
                if (target == null) return Missing(path);
                float seconds = timed ? float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture) : 1f;
                Hold(target, seconds);
                return "";
            case "swipe":
                if (arg != "left" && arg != "right") return "error: swipe left or swipe right\n";
                Swipe(arg == "left" ? -1 : 1);
                return "";
            case "wait":
                Wait(arg == null ? 1f : float.Parse(arg, CultureInfo.InvariantCulture));
                return "";
            case "show":
                if (path != null && target == null) return Missing(path);
                return Show(target);
            case "drag":
                GameObject from = arg == null ? null : Engine.Find(arg);
                GameObject to = words.Length > 2 ? Engine.Find(words[2]) : null;
                if (from == null || to == null) return Missing(from == null ? arg : words.Length > 2 ? words[2] : null);
                Drag(from, to);
                return "";
            case "quit":
                Application.Quit();
                return "bye\n";
            default:
                return "error: unknown command " + words[0] + "\n";
        }
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds, seconds > 600 ? 0.1f : 0.05f);
    }

    /// <summary>A finger drags one object onto another: the drag and drop handlers in the event system's order.</summary>
    public static void Drag(GameObject from, GameObject to)
    {
        PointerEventData data = new PointerEventData(null) { pointerDrag = from };
        Engine.Touch(from, TouchPhase.Moved);
        foreach (IBeginDragHandler h in from.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (IDragHandler h in from.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (IDropHandler h in to.GetComponents<IDropHandler>()) h.OnDrop(data);
        foreach (IEndDragHandler h in from.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        Engine.Frame();
    }

    /// <summary>A finger moves across the screen to the left (-1) or right (1), touching nothing.</summary>
    public static void Swipe(int direction)
    {
        Engine.Touch(Vector2.zero, TouchPhase.Began);
        Engine.Frame();
        Engine.Touch(new Vector2(direction * 100f, 0), TouchPhase.Moved);
        Engine.Frame();
        Engine.Touch(new Vector2(direction * 200f, 0), TouchPhase.Ended);
        Engine.Frame();
    }

    /// <summary>Presses, holds and lifts the finger; on a Button that is still active and interactable the
    /// lift is its click, as Unity's Button gives it.</summary>
    public static void Hold(GameObject target, float seconds)
    {
        Holds.TryGetValue(target, out var handlers);
        handlers.down?.Invoke();
        Engine.Touch(target, TouchPhase.Began);
        Engine.Frame();
        for (float t = 0; t < seconds; t += 0.05f)
        {
            Engine.Touch(target, TouchPhase.Stationary);
            Engine.Frame(0.05f);
        }
        Engine.Touch(target, TouchPhase.Ended);
        handlers.up?.Invoke();
        Button button = target.GetComponent<Button>();
        if (button != null && target.activeInHierarchy && button.interactable) button.onClick.Invoke();
        Engine.Frame();
    }

    /// <summary>Every active Text and TextMeshPro text under the object (or the whole scene), one a line.</summary>
    public static string Show(GameObject root)
    {
        StringBuilder sb = new StringBuilder();
        IEnumerable<GameObject> roots = root != null ? new[] { root } : Engine.Roots;
        foreach (GameObject go in roots)
        {
            ShowTree(go, sb);
        }
        return sb.ToString();
    }

    private static void ShowTree(GameObject go, StringBuilder sb)
    {
        if (!go.activeInHierarchy || go.GetComponent<Canvas>()?.enabled == false) return; // a canvas switched off hides all it holds
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(Engine.PathOf(go)).Append(": ").Append(text.text).Append('\n');
        TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
        if (tmp != null && tmp.enabled && !string.IsNullOrEmpty(tmp.text)) sb.Append(Engine.PathOf(go)).Append(": ").Append(tmp.text).Append('\n');
        foreach (Transform child in go.transform)
        {
            ShowTree(child.gameObject, sb);
        }
    }

    private static string Missing(string path)
    {
        return "error: no object " + (path ?? "(none given)") + "\n";
    }
}
