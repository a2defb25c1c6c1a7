/*
 * Runs the in-level menu panel. OnInit finds its widgets and wires the touch and pause buttons,
 * Start subscribes to the gold, life and energy events and draws each once, and Update polls the
 * role's progress and life every frame to open the win or lose panel a single time. Energy drops
 * by one per CostEnergy event; at zero the panel emits DoSleep, then refills and emits DoWakeUp
 * after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-level menu: hearts, gold, energy and progress; the touch and pause buttons; the wipes.
/// </summary>
public class GameMenuUI : UIBase
{
    /// <summary>
    /// Units in a full bar and the divisor in RefreshEnergy, so it must not be zero.
    /// </summary>
    public int maxEnergy = 10;

    int curEnergy;
    /// <summary>
    /// isWin and isLose latch, so each end panel opens once though Update checks every frame.
    /// </summary>
    bool isWin;
    bool isLose;
    Text goldText;
    Text progressText;
    RectTransform energyBar;
    Vector2 energySize;
    Sprite fullHeart;

    public override void OnInit()
    {
        base.OnInit();
        goldText = transform.Find("goldText").GetComponent<Text>();
        progressText = transform.Find("progressText").GetComponent<Text>();
        energyBar = transform.Find("energyBar").GetComponent<RectTransform>();
        // The bar's full size, kept so RefreshEnergy can scale the width from it.
        energySize = energyBar.sizeDelta;
        // The template heart's starting sprite serves as the full heart; empty hearts load
        // MenuUI/heart2.
        fullHeart = transform.Find("heart").GetComponent<Image>().sprite;
        curEnergy = maxEnergy;
        transform.Find("touchBtn").GetComponent<Button>().onClick.AddListener(OnTouch);
        transform.Find("pauseBtn").GetComponent<Button>().onClick.AddListener(OnPause);
    }

    // RoleControl is awake by Start, so the hearts can read its life.
    void Start()
    {
        // Each registration here has a matching UnRegister call in OnDestroy, so no listener
        // outlives the panel.
        EventMgr.Instance.RegisterEvent(EventTypeID.RefreshGold, RefreshGold);
        EventMgr.Instance.RegisterEvent(EventTypeID.RefreshLife, RefreshHeart);
        EventMgr.Instance.RegisterEvent(EventTypeID.CostEnergy, CostEnergy);
        RefreshGold();
        RefreshHeart();
        RefreshEnergy();
    }

    void OnDestroy()
    {
        EventMgr.Instance.UnRegisterEvent(EventTypeID.RefreshGold, RefreshGold);
        EventMgr.Instance.UnRegisterEvent(EventTypeID.RefreshLife, RefreshHeart);
        EventMgr.Instance.UnRegisterEvent(EventTypeID.CostEnergy, CostEnergy);
    }

    void Update()
    {
        int dis = RoleControl.Instance.CurLevelDis();
        progressText.text = dis + "%";
        // The level index moves on before the win panel reads it.
        if (dis >= 100 && !isWin)
        {
            isWin = true;
            PlayerManager._PlayerData.levelPosIndex++;
            // The saved Level record only grows: with record 4 and the index now 5 it becomes 5;
            // with record 6 it stays 6.
            if (Common.GetPlayerData(Common.GameType.Level, 0) < PlayerManager._PlayerData.levelPosIndex)
            {
                Common.SetPlayerData(Common.GameType.Level, 0, PlayerManager._PlayerData.levelPosIndex);
            }
            PlayerManager.SavePlayer();
            RoleControl.Instance.StopAct();
            UIPanelManager.ShowUI(UiId.NormalWinUI);
        }
        if (RoleControl.Instance.GetCurLife() <= 0 && !isLose)
        {
            isLose = true;
            // The lose panel receives the progress percent reached.
            UIPanelManager.ShowUI(UiId.NormalLoseUI, dis);
        }
    }

    void OnTouch()
    {
        EventMgr.Instance.EmitEvent(EventTypeID.TouchScreen);
    }

    void OnPause()
    {
        UIPanelManager.ShowUI(UiId.PauseUI);
        EventMgr.Instance.EmitEvent(EventTypeID.ShowPauseUI);
    }

    // At no energy left the role sleeps until the recovery time (scaled) has passed.
    void CostEnergy()
    {
        curEnergy--;
        RefreshEnergy();
        if (curEnergy <= 0)
        {
            EventMgr.Instance.EmitEvent(EventTypeID.DoSleep);
            // Invoke looks RecoverEnergy up by this string, so renaming the method would stop the
            // wake-up.
            Invoke("RecoverEnergy", Common.GetRecoveryLiveTime());
        }
    }

    void RecoverEnergy()
    {
        curEnergy = maxEnergy;
        RefreshEnergy();
        EventMgr.Instance.EmitEvent(EventTypeID.DoWakeUp);
    }

    void RefreshEnergy()
    {
        // The width is linear in energy: with maxEnergy 10 and curEnergy 3 the bar is 30% of its
        // full width.
        energyBar.sizeDelta = new Vector2(energySize.x * curEnergy / maxEnergy, energySize.y);
    }

    void RefreshGold()
    {
        goldText.text = Common.getGold().ToString();
    }

    public void showInterlude()
    {
        // interlude is a sibling under UIRoot, so it is found through the parent and activated
        // before InterludeUI is called.
        GameObject interlude = transform.parent.Find("interlude").gameObject;
        interlude.SetActive(true);
        interlude.GetComponent<InterludeUI>().setType();
    }

    public void Diffusion()
    {
        GameObject interlude = transform.parent.Find("interlude").gameObject;
        interlude.SetActive(true);
        interlude.GetComponent<InterludeUI>().setDiffusion();
    }

    // The template "heart" is the first; clones sit 60 units apart to its right, as in UpLevelUI.
    public void RefreshHeart()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Only clones are named heart(Clone); Destroy waits until the frame's end, so indices
            // stay put during the loop.
            if (transform.GetChild(i).name == "heart(Clone)")
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }

        Transform heart = transform.Find("heart");
        heart.GetComponent<Image>().sprite = RoleControl.Instance.GetCurLife() > 0 ? fullHeart : Resources.Load<Sprite>("MenuUI/heart2");
        // The template counts as one heart, so max - 1 clones are made.
        int max = Common.GetMaxLive();
        for (int i = 0; i < max - 1; i++)
        {
            GameObject obj = Instantiate(heart.gameObject, transform);
            // Clone i stands for heart i + 2 and is empty when that exceeds the life: with life 2
            // of max 4, clones 1 and 2 are empty.
            if (i > RoleControl.Instance.GetCurLife() - 2)
            {
                obj.GetComponent<Image>().sprite = Resources.Load<Sprite>("MenuUI/heart2");
            }
            obj.transform.localPosition = heart.localPosition + Vector3.right * 60 * (i + 1);
        }
    }
}
