/*
 * Pause menu whose three buttons start disabled. The ShowPauseUI event restarts the spine
 * animation, plays "over" once, freezes time and blocks role clicks. The buttons are enabled only
 * when that animation completes. Continue unfreezes time and restores the role's speed. Home
 * subtracts the current node's gold, saves with isNeedSave set and loads Home. Replay clears level
 * gold and node, resets play time, saves with isNeedSave cleared and reloads Main.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Spine.Unity;
using UnityEngine.SceneManagement;
using Spine;

public class PauseUI : UIBase {

    Button btnHome, btnReplay, btnContinue;
    SkeletonGraphic Ani;
    public override void OnInit()
    {
        base.OnInit();

       Ani = transform.Find("BtnAni").transform.GetComponent<SkeletonGraphic>();
        btnHome = transform.Find("btnHome").GetComponent<Button>();
        btnHome.onClick.AddListener(OnHome);
        btnReplay = transform.Find("btnReplay").GetComponent<Button>();
        btnReplay.onClick.AddListener(OnRePlay);
        btnContinue = transform.Find("btnGo").GetComponent<Button>();
        btnContinue.onClick.AddListener(OnContinue);

        btnHome.interactable = false;
        btnReplay.interactable = false;
        btnContinue.interactable = false;
        // Paired with the unregister in OnDestroy, so the event stops calling this panel once it
        // is destroyed.
        EventMgr.Instance.RegisterEvent(EventTypeID.ShowPauseUI, playAni);
    }

    void playAni()
    {
        Ani.Initialize(true);
        TrackEntry trackEntry = Ani.AnimationState.SetAnimation(0, "over", false);
        trackEntry.Complete += (TrackEntry tracker) =>
        {
            btnHome.interactable = true;
            btnReplay.interactable = true;
            btnContinue.interactable = true;
        };
        // Time is frozen after the animation starts, and the buttons stay locked until its
        // Complete callback runs.
        Time.timeScale = 0;
        RoleControl.Instance.isCanClick = false;
    }


    void OnEnable()
    {
        
    }

    void OnHome ()
    {
        PlayerManager._PlayerData.isNeedSave = true;
        PlayerManager._PlayerData.levelGold = PlayerManager._PlayerData.levelGold - PlayerManager._PlayerData.nodeGold;
        PlayerManager.SavePlayer();
        Common.isReturnHome = true;
        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.PauseUI);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
    }

    void OnContinue()
    {

        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.PauseUI);
        RoleControl.Instance.isCanClick = true;
        // A sleeping role is left at its current speed and not recovered.
        if (!RoleControl.Instance.isSleep)
        {
            RoleControl.Instance.speedRecover();
        }


    }

    void OnRePlay()
    {
        RePlay();

    }

    void RePlay()
    {
        PlayerManager._PlayerData.levelGold = 0;
        PlayerManager._PlayerData.levelNode = 0;
        Common.ResetPlayTime();
        Common.isReturnHome = true;
        PlayerManager._PlayerData.isNeedSave = false;
        PlayerManager.SavePlayer();
        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.PauseUI);
        Debug.Log("OnReplay !!!!");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
    }

    private void OnDestroy()
    {
        EventMgr.Instance.UnRegisterEvent(EventTypeID.ShowPauseUI, playAni);
    }

   


}
