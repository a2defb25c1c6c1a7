/*
 * The win screen. On each enable it clears its labels and plays the Spine "over" animation, then
 * loops "again". One second later, AniDelay enables the buttons and raises and saves the ranking.
 * AniDelay also shows the play time and gold, then resets the timer. Continue restarts timing and
 * hides the screen. It also restores role input and speed, triggers the menu's Diffusion and saves
 * the map. Level-up opens the upgrade panel over this screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class WinSettlementUI : UIBase 
{
    private Button btnLevelUp;
    private Button btnContinue;
    private Text timeText;
    private Text starText;
    private Text rankText;
    public override void OnInit()
    {
        base.OnInit();
        // 升级按钮
        btnLevelUp = transform.Find("upGrade").GetComponent<Button>();
        btnLevelUp.onClick.AddListener(OnLevelUp);
        // Both buttons stay disabled until AniDelay runs, one second after the animation starts.
        btnLevelUp.interactable = false;
        btnContinue = transform.Find("goOn").GetComponent<Button>();
        btnContinue.onClick.AddListener(OnContinue);
        btnContinue.interactable = false;
        // 时长
        timeText = transform.Find("timeText").GetComponent<Text>();

        // 星星
        starText = transform.Find("starText").GetComponent<Text>();
        // 排名
        rankText = transform.Find("rankText").GetComponent<Text>();
        Common.SavePlayTime();
    }

    private void OnEnable()
    {
        // The labels are cleared on every show, so stale values from the last win never appear
        // during the animation.
        timeText.text = string.Empty;
        starText.text = string.Empty;
        rankText.text = string.Empty;
        PlayAni();
       
    }
    private void PlayAni()
    {
        SkeletonGraphic AllClearAni = transform.Find("AllClearUI").transform.GetComponent<SkeletonGraphic>();
        AllClearAni.gameObject.SetActive(true);
        // Initialize(true) rebuilds the skeleton, so each show restarts from "over" rather than
        // from the last looping state.
        AllClearAni.Initialize(true);
        AllClearAni.AnimationState.SetAnimation(0, "over", false);
        // When "over" finishes, the "again" animation loops.
        AllClearAni.AnimationState.Complete += delegate(TrackEntry trackEntry)
        {
            AllClearAni.AnimationState.SetAnimation(0, "again", true);
        };
        Invoke("AniDelay", 1.0f);
    }
    private void AniDelay()
    {
        btnContinue.interactable = true;
        btnLevelUp.interactable = true;
        // Each win adds 2 to the saved ranking percentage shown below, up to 99.
        PlayerManager._PlayerData.ranking = Mathf.Min(PlayerManager._PlayerData.ranking + 2, 99);
        PlayerManager.SavePlayer();
        rankText.text = "Meilleur que " + PlayerManager._PlayerData.ranking + "% des joueurs";

        // Seconds are split into hours, minutes and seconds with no zero padding; for example,
        // 3725 gives "1:2:5". Under 60, both branches give the same seconds.
        int h = PlayerManager._PlayerData.playLevelTime / 60 / 60;
        int m = PlayerManager._PlayerData.playLevelTime / 60 % 60;
        int s = 0;
        if (PlayerManager._PlayerData.playLevelTime < 60)
        {
            s = PlayerManager._PlayerData.playLevelTime;
        }
        else
        {
            s = PlayerManager._PlayerData.playLevelTime % 60;
        }
        timeText.text = h + ":" + m + ":" + s;
        starText.text = "" + Common.getGold();
        // The timer is reset only after its value has been shown.
        Common.ResetPlayTime();
    }

    private void OnContinue()
    {
        goOn();
    }

    private void goOn()
    {
        Common.isStartTotalTime = true;
        Common.ResetPlayTime();
        UIPanelManager.HideUI(UiId.WinSettlementUI);
        base.gameObject.SetActive(false);
        RoleControl.Instance.isCanClick = true;
        RoleControl.Instance.speedRecover();
        // normalMenuUI is looked up as a sibling under this panel's parent.
        GameMenuUI ui = transform.parent.Find("normalMenuUI").transform.GetComponent<GameMenuUI>();
        ui.Diffusion();
        Map map = GameObject.Find("Terrain").transform.GetComponent<Map>();
        map.SaveMap();
    }
    private void OnLevelUp()
    {
        UIPanelManager.ShowUI(UiId.UpLevelUI);
    }
}
