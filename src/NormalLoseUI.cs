/*
 * Shown when the player fails. OnInit pauses RoleControl, blocks clicks and empties the progress
 * bar. OnShow takes the distance reached as an int and tweens the bar to that share of
 * m_totalDistance over one second. Only the interlude button is wired here: it marks the run as
 * not passed and asks the sibling normalMenuUI's GameMenuUI to show the interlude. Home subtracts
 * the current node's gold, saves and loads Home. Replay resets play time, zeroes level gold, saves
 * with isNeedSave cleared and reloads Main.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

public class NormalLoseUI : UIBase {

    public int m_currentDistance = 50;
    public int m_totalDistance = 100;
    UnityEngine.UI.Button btnInterlude;
    private Vector2 m_originSize;
    public override void OnInit()
    {
        base.OnInit();

        // The full size is kept before the bar is shrunk, because the target width is scaled from
        // it.
        m_originSize = transform.Find("bar").GetComponent<RectTransform>().sizeDelta;
        transform.Find("bar").GetComponent<RectTransform>().sizeDelta = new Vector2(0, m_originSize.y);

        RoleControl.Instance.isPause = true;
        RoleControl.Instance.isCanClick = false;

        btnInterlude = transform.Find("interludeBtn").GetComponent<UnityEngine.UI.Button>();
        btnInterlude.onClick.AddListener(OnInterlude);
    }
    public override void OnShow(object objParm = null)
    {
        // The cast throws if objParm is null or not a boxed int.
        m_currentDistance = (int)objParm;
        RefreshBar();
    }

    void RefreshBar()
    {
        // Float division avoids integer truncation: 50 of 100 gives 0.5, and 150 of 100 is clamped
        // to 1 on the next line.
        float ratio = (float)m_currentDistance / m_totalDistance;

        ratio = ratio >= 1 ? 1 : ratio;
        Image image = transform.Find("bar").GetComponent<Image>();

        var tweener = image.rectTransform.DOSizeDelta(new Vector2(m_originSize.x * ratio, m_originSize.y), 1.0f);
        tweener.OnComplete(() =>
        {
            // The game freezes only after the one-second fill, and only while the panel is still
            // up. Every exit sets the time scale back to 1 before leaving.
            if (gameObject.activeSelf)
            {
                Time.timeScale = 0;
            }
        });

    }

    void OnHome ()
    {
        // Only the gold earned in the current node is taken back out before saving.
        PlayerManager._PlayerData.levelGold = PlayerManager._PlayerData.levelGold - PlayerManager._PlayerData.nodeGold;
        PlayerManager.SavePlayer();
        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.NormalLoseUI);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
    }

    void OnContinue()
    {

        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.NormalLoseUI);

    }

    void OnRePlay()
    {
        RePlay();

    }

    void RePlay()
    {
        Common.ResetPlayTime();
        PlayerManager._PlayerData.levelGold = 0;
        Common.isReturnHome = true;
        PlayerManager._PlayerData.isNeedSave = false;
        PlayerManager.SavePlayer();
        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.NormalLoseUI);
        Debug.Log("OnReplay !!!!");

        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
    }

    void playAni()
    {
        Debug.Log("playAniplayAniplayAniplayAniplayAniplayAniplayAni");
        SkeletonGraphic Ani = transform.Find("BtnAni").transform.GetComponent<SkeletonGraphic>();
        Ani.gameObject.SetActive(true);
        Ani.AnimationState.SetAnimation(0, "over", false);
        Ani.AnimationState.Complete += (TrackEntry trackEntry) => {
        };
    }

    void OnInterlude()
    {
        Common.isPass = false;
        // Time must run again before the interlude, because its half-second hold adds up
        // Time.deltaTime.
        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.NormalLoseUI);
        transform.parent.Find("normalMenuUI").transform.GetComponent<GameMenuUI>().showInterlude();
    }
}
