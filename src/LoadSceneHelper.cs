/*
 * Loads player data and total play time at start, then loads the Main scene asynchronously while
 * reporting percent progress to the home UI each frame. At Unity's 0.9 hold point it runs the
 * optional callback and passes the operation to the home UI's jump button; the scene activates
 * only after ActivateScene is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

class LoadSceneHelper : MonoBehaviour
{
    AsyncOperation async;

    Action actionAfterLoadScene;

    int m_curLoadedValue;

    HomeUI m_homeUI;
    Level m_selectLevel;

    void Awake()
    {
    }

    private void Start()
    {
        PlayerManager.InitPlayer();
        Common.totalTime = PlayerManager._PlayerData.playTime;

        m_curLoadedValue = 0;
        m_homeUI = transform.Find("homeUI").GetComponent<HomeUI>();
        m_selectLevel = transform.Find("selectLevelUI").GetComponentInChildren<Level>();

        LoadScene("Main", null);
    }
    public void LoadScene(string name, Action action)
    {
        actionAfterLoadScene = action;
        StartCoroutine(taskLoadScene(name));
    }

    IEnumerator taskLoadScene(string name)
    {
        async = SceneManager.LoadSceneAsync(name);
        // The loaded scene stays inactive, so progress stops at 0.9 until ActivateScene sets this
        // true.
        async.allowSceneActivation = false;

        while (m_curLoadedValue <= 90)
        {
            if (async.progress < 0.9f)
            {
                // Progress 0.456 shows 45. Reaching 0.9 sets 100, which also ends the loop, so the
                // callback runs once.
                m_curLoadedValue = Mathf.FloorToInt(async.progress* 100);
               
            }
            else
            {
                m_curLoadedValue = 100;
                LoadCompleteCallBack(); 
            }

            m_homeUI.RefreshLoadText(m_curLoadedValue);
            yield return null;
        }
       
        yield return async;

    }

     void LoadCompleteCallBack()
    {
        if (actionAfterLoadScene != null)
        {
            actionAfterLoadScene();
        }
        m_homeUI.ShowJumpButton(async);
    }

    public void ActivateScene()
    {
        async.allowSceneActivation = true;
    }

}
