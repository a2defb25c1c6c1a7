using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Small scenes built from the shipped prefabs.</summary>
static class TestScenes
{
    /// <summary>
    /// Loads a Main scene: camera looking down at a level with a Ground floor, FinishingLine 50 ahead,
    /// the Role prefab and UIRoot/frameUI. Extra prefabs go under UIRoot ("UI/...") or Terrain, named
    /// without "(Clone)". Awake has run; Start runs on the next step.
    /// </summary>
    public static RoleControl Main(params string[] extra)
    {
        Host.Scenes["Main"] = () =>
        {
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.transform.position = new Vector3(0, 12, -6);
            cam.transform.eulerAngles = new Vector3(60, 0, 0);
            cam.AddComponent<Camera>();
            cam.AddComponent<CameraManager>().MainCamera = cam.transform;
            var terrain = new GameObject("Terrain").AddComponent<Map>().transform;
            var ground = new GameObject("Ground") { tag = "Ground", layer = 10 };
            ground.transform.parent = terrain;
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
            new GameObject("FinishingLine").transform.position = new Vector3(0, 0, 50);
            Add("Role", null);
            var ui = new GameObject("UIRoot").transform;
            Add("UI/frameUI", ui);
            foreach (var path in extra) Add(path, path.StartsWith("UI/") ? ui : terrain);
        };
        SceneManager.LoadScene("Main");
        Host.Step();
        return RoleControl.Instance;
    }

    public static GameObject Add(string path, Transform parent)
    {
        var go = Object.Instantiate(Resources.Load<GameObject>(path), parent);
        go.name = path.Substring(path.LastIndexOf('/') + 1);
        return go;
    }
}
