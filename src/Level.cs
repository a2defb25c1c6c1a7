/*
 * Handles a level button: a click stores its levelId as the current level, resets the level node
 * to 0 and asks the LoadSceneHelper on "UIRoot" to activate its scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;


public class Level : MonoBehaviour {

    AsyncOperation m_async;
    public int levelId = 1;
    // Use this for initialization
    void Start () {
        var btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(OnLevel);
    }

    void OnLevel()
    {
        PlayerManager._PlayerData.levelPosIndex = levelId;
        PlayerManager._PlayerData.levelNode = 0;
        var helper = GameObject.Find("UIRoot").transform.GetComponent<LoadSceneHelper>();
        helper.ActivateScene();
    }
}
