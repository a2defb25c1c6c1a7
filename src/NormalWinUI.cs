/*
 * Level-complete panel. OnShow reads the current level index, writes "level/total", resets the bar
 * to zero width and tweens it toward level/total. It also moves a flag along the line from
 * startPoint to startPoint1 and marks the boss icons. The interlude button does nothing until the
 * bar tween completes; after that it marks the run as passed and hands off to GameMenuUI's
 * interlude. Boss head icons are built once and spaced evenly along the same line. playAni
 * compares gold with upgrade costs to choose the "red" attachment.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Spine.Unity;
using Spine;

public class NormalWinUI : UIBase
{
    private Vector2 m_originSize;
    bool isShowRed;
    /// <summary>
    /// Read from Common when the component is created, so later changes to Common's totals are not
    /// seen here.
    /// </summary>
    int m_totalBossLevel = Common.totalBossLevel;
    int m_curLevel = 1;
    int m_totalLevel = Common.totalLevel;
    private bool isHeadIcon;

    private bool isCanInterlude;

    /// <summary>
    /// Four slots, indexed 0 to m_totalBossLevel - 1 by InitBossHeadIcon.
    /// </summary>
    private GameObject[] HeadIcons = new GameObject[4];

    private GameObject barBg;
    GameObject startPoint1;
    float totalLength;
    UnityEngine.UI.Button btnInterlude;
    int m_needStarNum;
    public override void OnInit()
    {
        base.OnInit();
        btnInterlude = transform.Find("interludeBtn").GetComponent<UnityEngine.UI.Button>();
        btnInterlude.onClick.AddListener(OnInterlude);
        // Measured in world x, so the flag and the icons are placed with world positions as well.
        totalLength = transform.Find("startPoint1").transform.position.x - transform.Find("startPoint").transform.position.x;
        barBg = transform.Find("barBg").gameObject;
        m_originSize = barBg.GetComponent<RectTransform>().sizeDelta;
    }

    public override void OnShow(object objParm = null)
    {
        Debug.Log("OnShow");
        m_curLevel = PlayerManager._PlayerData.levelPosIndex;

        // Progress is the current level out of all the levels.
        transform.Find("progressText").GetComponent<Text>().text = m_curLevel + "/" + m_totalLevel;
        transform.Find("bar").GetComponent<RectTransform>().sizeDelta = new Vector2(0, m_originSize.y);
        RefreshBar();
        InitBossHeadIcon();
        RoleControl.Instance.isCanClick = false;
        isCanInterlude = false;
    }

    void OnInterlude()
    {
        if (!isCanInterlude)
        {
            return;
        }
        Common.isPass = true;
        UIPanelManager.HideUI(UiId.NormalWinUI);
        transform.parent.Find("normalMenuUI").transform.GetComponent<GameMenuUI>().showInterlude();
    }

    void RefreshBar()
    {
        float ratio = (float)m_curLevel / m_totalLevel;
        ratio = ratio >= 1 ? 1 : ratio;
        Image image = transform.Find("bar").GetComponent<Image>();
        // The duration grows with progress: at level 3 of 30 the ratio is 0.1 and the fill takes
        // 0.5 seconds, while a full bar takes 5 seconds.
        var tweener = image.rectTransform.DOSizeDelta(new Vector2(ratio * m_originSize.x, m_originSize.y),
            ratio * 5.0f);
        tweener.OnComplete(() =>
        {
            isCanInterlude = true;
        });

        Image flag = transform.Find("flag").GetComponent<Image>();
        float y = flag.rectTransform.position.y;
        // Every sixth level counts as a boss level, and the flag sits 20 units higher there.
        if (m_curLevel % 6 == 0)
        {
            y += 20;
        }
        float x = transform.Find("startPoint").transform.position.x;
        // Example: with totalLength 600 and ratio 0.5, the flag sits 300 units to the right of
        // startPoint.
        flag.transform.position = new Vector3(x + totalLength * ratio, y, flag.transform.position.z);
    }

    void OnHome()
    {
        UIPanelManager.HideUI(UiId.NormalWinUI);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
    }

    void OnContinue()
    {
        UIPanelManager.HideUI(UiId.NormalWinUI);
        RoleControl.Instance.isCanClick = true;
        RoleControl.Instance.speedRecover();
        Map map = GameObject.Find("Terrain").transform.GetComponent<Map>();
        map.SaveMap();

    }

    void OnLevelUp()
    {
        UIPanelManager.ShowUI(UiId.UpLevelUI);
        Debug.Log("OnLevelUp !!!!");
    }

    void InitBossHeadIcon()
    {
        // Icon i is placed i * length to the right, so the last icon lands at startPoint1. With
        // length 600 and 4 bosses, the icons sit at 150, 300, 450 and 600.
        float length = totalLength / m_totalBossLevel;
        if (!isHeadIcon)
        {
            isHeadIcon = true;

            for (int i = 1; i <= m_totalBossLevel; ++i)
            {
                HeadIcons[i - 1] = new GameObject();
                var image = HeadIcons[i - 1].AddComponent<Image>();
                image.sprite = Resources.Load<Sprite>("NormalWinUI/boss");
                image.transform.SetParent(this.transform);
                image.transform.name = "headImage" + i;
                var startPos = transform.Find("startPoint").transform.position;
                // A new GameObject starts at the world origin, and SetParent keeps its world
                // position, so this puts it at startPoint shifted right by i * length.
                image.transform.position += new Vector3(i * length + startPos.x, startPos.y, startPos.z);
                var rt = image.rectTransform;
                rt.localScale = rt.localScale * 0.6f;
            }
        }

        for (int i = 1; i <= m_totalBossLevel; ++i)
        {
            // Only on a boss level, and only the icon numbered level / 6 grows; for example, level
            // 12 enlarges icon 2.
            if (m_curLevel % 6 == 0 && m_curLevel / 6 == i)
            {
                var rt = HeadIcons[i - 1].transform.GetComponent<Image>().rectTransform;
                rt.localScale = rt.localScale * 1.2f;
            }
        }
    }

    void playAni()
    {
        SkeletonGraphic Ani = transform.Find("BtnAni").transform.GetComponent<SkeletonGraphic>();
        Ani.gameObject.SetActive(true);
        Ani.AnimationState.SetAnimation(0, "animation", false);
        // The rows of Up_data.needMondey are read in this order: live, recovery time, attack,
        // current live.
        int[] indexs = new int[] { PlayerManager._PlayerData.liveIndex, PlayerManager._PlayerData.recoveryTimeIndex
                ,PlayerManager._PlayerData.attackIndex,PlayerManager._PlayerData.currentLive};
        int col = Up_data.needMondey.GetLength(1);
        isShowRed = false;
        int gold = Common.getGold();
        for (int i = 0; i < 4; i++)
        {
            // The index is clamped to the last column, and the +1 here cancels the -1 below, so
            // index 7 with 5 columns reads column 4.
            int nextLevel = (indexs[i] >= col - 1 ? col - 1 : indexs[i]) + 1;

            m_needStarNum =  Up_data.needMondey[i, nextLevel-1];
            // The test is strictly greater, so gold exactly equal to a cost does not show the red
            // mark.
            if (gold > m_needStarNum)
            {
                isShowRed = true;
            }
        }
        if (isShowRed)
        {
            Ani.Skeleton.SetAttachment("red", "red");
        }
        else
        {
            Ani.Skeleton.SetAttachment("red", "kong");
        }
    }
}
