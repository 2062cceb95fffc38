// The host's scene builder: builds the scenes "Start", "Loading" and "Main" as the Unity scenes held them
// (objects, the game's components, the values set in the inspector, the references between components and
// each Button's onClick), when the engine stand-in's SceneManager asks for one by name.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Components added while building the scene; their empty engine-typed fields are filled at the end.</summary>
    private static readonly List<Component> built = new List<Component>();

    public static void Build(string name)
    {
        built.Clear();
        switch (name)
        {
            case "Start":
                BuildStart();
                break;
            case "Loading":
                Add<LoadingScript>(Obj("Loading"));
                break;
            case "Main":
                BuildMain();
                break;
            default:
                throw new ArgumentException("no scene " + name);
        }
        foreach (Component c in built)
        {
            Engine.FillBlanks(c, Skip(c));
        }
    }

    private static void BuildStart()
    {
        GameObject canvas = Obj("Start");
        StartScript start = Add<StartScript>(canvas);
        start.text = Label(canvas, "Resolution", "");
        start.connect = Obj("Connect", canvas, false);
        GooglePlayInit signIn = Add<GooglePlayInit>(Obj("SignIn"));
        signIn.connect = start.connect;
        signIn.start = Btn(canvas, "Play", "Play", start.LoadScene);
        signIn.noConnectionWindow = Obj("NoConnection", canvas, false);
        Label(signIn.noConnectionWindow, "Text", "No internet connection");
        Btn(canvas, "Quit", "Quit", start.Quit);
    }

    // ---------- building kit ----------

    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        built.Add(c);
        return c;
    }

    public static GameObject Label(GameObject parent, string name, string text)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Text>().text = text;
        return go;
    }

    public static Button Btn(GameObject parent, string name, string label, UnityAction onClick)
    {
        GameObject go = Obj(name, parent);
        Button button = go.AddComponent<Button>();
        go.AddComponent<Image>();
        Label(go, "Text", label);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    /// <summary>Fields that the scene left empty on purpose: a blank object there would change what the code does.</summary>
    private static string[] Skip(Component c)
    {
        return skipFields.TryGetValue(c.GetType(), out string[] fields) ? fields : Array.Empty<string>();
    }

    private static readonly Dictionary<Type, string[]> skipFields = new Dictionary<Type, string[]>
    {
    };
}
