// The example that plays the Unity player's part (the host): it builds the start scene that the Unity
// scene would hold (the main camera and a GameObject with GameStart, its inspector fields set, every
// address pointed at 127.0.0.1), then runs frames of the engine stand-in while it reads commands, one a
// line, from standard input or from the file named by the first argument:
//   wait SECONDS        run frames for that much time (paced to real time)
//   click PATH          a click on the object at PATH, as NGUI delivers it
//   input PATH TEXT     type TEXT into the UIInput at PATH
//   key escape          a key press (any KeyCode name), then one frame
//   show [PATH]         print the active tree under PATH (default: every root object)
//   quit
// Blank lines and lines starting with # are skipped. PATH is a/b/c from a root object (UIRoot/Anchor/...)
// or from any object below one (LoginWnd/...); a step also matches the name with "(Clone)". PATH#N is the
// N-th active object at PATH (of several with the same name, e.g. the cells of a list).
// What the game logs goes to the console (EngineHost.Log).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        TextReader commands = args.Length > 0 ? new StreamReader(args[0]) : Console.In;

        BuildStartScene();

        string line;
        while (!EngineHost.QuitRequested && (line = commands.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try { Run(line); }
            catch (Exception e) { Console.WriteLine("! " + e); }
        }
        return 0;
    }

    // What the start scene holds in Unity: the main camera and the GameStart object.
    static void BuildStartScene()
    {
        // ScenesManager.Init looks the camera up by name; the game reads it as Camera.main. There are no
        // scene files, so the one camera is kept across level loads in place of each scene's own.
        GameObject camera = new GameObject("P-MainCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        UnityEngine.Object.DontDestroyOnLoad(camera);

        // The inspector fields are set before Awake: the object is made inactive and then activated.
        GameObject start = new GameObject("GameStart");
        start.SetActive(false);
        GameStart gameStart = start.AddComponent<GameStart>();
        gameStart.OuterNet = false;
        gameStart.ResourceNet = false;              // no update download: the version step goes straight on
        gameStart.ResourceAddress = "127.0.0.1/update";
        gameStart.CheckVersion = false;
        gameStart.Port = 7000;
        gameStart.LanAddress = "127.0.0.1";         // server list (HTTP) and lobby host
        gameStart.OffLinePVE = false;               // fights come from the server (true: a fixed offline test request)
        gameStart.PrologueName = "prologue0";
        start.SetActive(true);
    }

    static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                if (!UICamera.Click(Resolve(words[1]))) Console.WriteLine("! cannot click " + words[1]);
                break;
            case "input":
                if (!UIInput.Type(Resolve(words[1]), words.Length > 2 ? words[2] : "")) Console.WriteLine("! no input at " + words[1]);
                break;
            case "key":
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                EngineHost.Frame();
                break;
            case "show":
                if (words.Length > 1)
                {
                    GameObject go = Resolve(words[1]);
                    if (go == null) Console.WriteLine("! nothing at " + words[1]);
                    else if (!go.activeInHierarchy) Console.WriteLine("! not active: " + words[1]);
                    else Show(go, 0);
                }
                else foreach (GameObject root in EngineHost.RootObjects()) Show(root, 0);
                break;
            default:
                Console.WriteLine("! unknown command");
                break;
        }
    }

    // Frames for that much game time, no faster than real time, as Unity's player runs them: the server
    // list (WWW) and the sockets answer in real time.
    static void Wait(float seconds)
    {
        float start = Time.realtimeSinceStartup;
        Stopwatch clock = Stopwatch.StartNew();
        while (Time.realtimeSinceStartup - start < seconds - 0.001f && !EngineHost.QuitRequested)
        {
            EngineHost.Frame();
            double ahead = Time.realtimeSinceStartup - start - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    // The object at the path, an active one first. The walk goes over existing children only
    // (Transform.Find would make a missing step on a placeholder object).
    static GameObject Resolve(string path)
    {
        int nth = 1, hash = path.LastIndexOf('#');
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
        else nth = 1;
        string[] steps = path.Trim('/').Split('/');
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in EngineHost.RootObjects()) Search(root.transform, steps, found);
        List<GameObject> active = found.FindAll(go => go.activeInHierarchy);
        if (nth > 1) return nth <= active.Count ? active[nth - 1] : null;
        return active.Count > 0 ? active[0] : found.Count > 0 ? found[0] : null;
    }

    // Every object whose name is the first step and whose descendants follow the other steps.
    static void Search(Transform t, string[] steps, List<GameObject> found)
    {
        if (Matches(t, steps[0])) Walk(t, steps, 1, found);
        for (int i = 0; i < t.childCount; i++) Search(t.GetChild(i), steps, found);
    }

    static void Walk(Transform t, string[] steps, int step, List<GameObject> found)
    {
        if (step == steps.Length) { found.Add(t.gameObject); return; }
        for (int i = 0; i < t.childCount; i++)
            if (Matches(t.GetChild(i), steps[step])) Walk(t.GetChild(i), steps, step + 1, found);
    }

    static bool Matches(Transform t, string name)
    {
        return t.name == name || t.name == name + "(Clone)";
    }

    // The active tree: each object's name, its labels' texts, sprites' names and checkboxes' states.
    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        foreach (UILabel label in go.GetComponents<UILabel>()) sb.Append(" label=\"").Append(label.text).Append('"');
        foreach (UISprite sprite in go.GetComponents<UISprite>()) sb.Append(" sprite=").Append(sprite.spriteName);
        foreach (UICheckbox checkbox in go.GetComponents<UICheckbox>()) sb.Append(" checked=").Append(checkbox.isChecked);
        Console.WriteLine(sb);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
