// The start: does the engine's part for the game's scripts. It builds the scenes Home and Main in code
// from the shipped prefabs, runs frames, and reads a player's input, one command a line:
//   click <path>   a click on the button at that path (e.g. UIRoot/homeUI/btnJump), then one frame
//   tap            a click on the in-level menu's touch button, then one frame
//   wait <seconds> runs frames for that long
//   show           the active texts under UIRoot, and the active buttons and whether they answer
//   quit
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Host.Scenes["Home"] = BuildHome;
        Host.Scenes["Main"] = BuildMain;
        SceneManager.LoadScene("Home");
        Host.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click": Click(arg); break;
                case "tap": Click("UIRoot/normalMenuUI/touchBtn"); break;
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var s)) Host.Run(s);
                    else Console.WriteLine("wait: seconds expected");
                    break;
                case "show": Show(); break;
                case "quit": return;
                default: Console.WriteLine("commands: click <path>, tap, wait <seconds>, show, quit"); break;
            }
        }
    }

    static void Click(string path)
    {
        var go = GameObject.Find(path);
        if (!go) Console.WriteLine("click: nothing active at " + path);
        else { Host.Click(go); Host.Step(); }
    }

    static void Show()
    {
        var root = GameObject.Find("UIRoot");
        if (!root) return;
        foreach (var t in root.GetComponentsInChildren<Text>())
            if (t.isActiveAndEnabled) Console.WriteLine("text   " + PathOf(t.transform) + ": " + t.text);
        foreach (var b in root.GetComponentsInChildren<Button>())
            if (b.isActiveAndEnabled) Console.WriteLine("button " + PathOf(b.transform) + (b.interactable ? ": answers" : ": does not answer"));
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    // Instantiates a prefab under parent, named without "(Clone)", at a place if given.
    static GameObject Add(string path, Transform parent, Vector3? at = null)
    {
        var go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path), parent);
        go.name = path.Substring(path.LastIndexOf('/') + 1);
        if (at.HasValue) go.transform.position = at.Value;
        return go;
    }

    // Home: the home panel, with the level choice hidden; LoadSceneHelper loads Main.
    static void BuildHome()
    {
        var root = new GameObject("UIRoot");
        root.AddComponent(typeof(HomeUI).Assembly.GetType("LoadSceneHelper"));
        Add("UI/homeUI", root.transform);
        Add("UI/selectLevelUI", root.transform).SetActive(false);
    }

    // Main: camera, terrain with a floor, the finishing line, the role, the menus, and a short stretch of level.
    static void BuildMain()
    {
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 12, -6);
        cam.transform.eulerAngles = new Vector3(60, 0, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraManager>();
        var terrain = new GameObject("Terrain");
        terrain.AddComponent<Map>();
        var ground = new GameObject("Ground") { tag = "Ground", layer = LayerMask.NameToLayer("Ground") };
        ground.transform.parent = terrain.transform;
        ground.transform.position = new Vector3(0, -0.5f, 20);
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 1, 80);
        new GameObject("FinishingLine").transform.position = new Vector3(0, 0, 30);
        Add("Role", null);
        var ui = new GameObject("UIRoot").transform;
        foreach (var name in new[] { "frameUI", "BloodStrip", "normalMenuUI", "interlude", "cartoon_end" })
            Add("UI/" + name, ui);
        var level = terrain.transform;
        Add("monster/Demon", level, new Vector3(-1, 0.5f, 5));
        Add("monster/Lemming", level, new Vector3(5, 0.5f, 6));
        Add("monster/Snowman", level, new Vector3(1, 0.5f, 12));
        Add("prop/Leaf", level, new Vector3(3, 0, 3));
        Add("prop/starBall", level, new Vector3(-4, 0.5f, 6));
        Add("prop/WoodenPole", level, new Vector3(-1, 0, 9));
        Add("prop/Wall", level, new Vector3(-6, 1, 6));
    }
}
