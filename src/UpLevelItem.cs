/*
 * One upgrade row in the level-up panel, with a 1-based id. Ids 1 to 3 map to liveIndex,
 * recoveryTimeIndex and attackIndex, and id 4 buys a life. RefreshItem recomputes the level and
 * price from player data, then shows the price and stars. It enables the button only when gold
 * covers the price and the attribute is below its cap. OnUp spends the gold, raises the attribute,
 * saves, and emits RefreshLevelUpItems so the panel refreshes every row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpLevelItem : MonoBehaviour 
{
    private string m_tittle;
    private string m_des;
    private string m_iconPath;
    private int m_attrLv; //属性等级
    private int m_needStarNum = 0;
    private int m_id = 0;

    public void InitData()
    {
        // m_id is 1-based, so it must be set before InitData runs, or the index becomes -1.
        m_tittle = Common.GetLanguageTextByID(Up_data.taskTittle[m_id - 1]);
        m_des = Common.GetLanguageTextByID(Up_data.taskDes[m_id - 1]);
        // The order matches ids 1 to 4. attackIndex and currentLive are stored one higher than the
        // level index used here.
        int[] curLevels = new int[4] {PlayerManager._PlayerData.liveIndex, 
            PlayerManager._PlayerData.recoveryTimeIndex,
            PlayerManager._PlayerData.attackIndex-1,
            PlayerManager._PlayerData.currentLive-1};

        int maxLevel = Up_data.needMondey.GetLength(1);
        // The displayed level is the stored index plus 1, capped at the last price column. For
        // example, recoveryTimeIndex 1 gives level 2, uses price column 1, and shows one star.
        m_attrLv = (curLevels[m_id - 1] >= maxLevel ? maxLevel - 1 : curLevels[m_id - 1]) + 1;
        // The price row is the attribute and the column is the level minus 1.
        m_needStarNum = Up_data.needMondey[m_id - 1, m_attrLv - 1];
    }

    public void InitItem(int id)
    {
        m_id = id;
        // The id is set first because RefreshItem reads it through InitData.
        RefreshItem();
        Button btnUp = transform.Find("btnUp").GetComponent<Button>();
        // A listener is added on every InitItem call.
        btnUp.onClick.AddListener(OnUp);
    }

    // 刷新
    public void RefreshItem()
    {
        InitData();
        // 图标
        transform.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("UpLevelUI/icon" + m_id);

        // 标题
        transform.Find("tittleText").GetComponent<Text>().text = m_tittle;

        // 描述
        transform.Find("desText").GetComponent<Text>().text = m_des;

        // 单价
        transform.Find("starText").GetComponent<Text>().text = m_needStarNum.ToString();

        // 星级(点数)
        for (int i = 0; i < 3; i++)
        {
            GameObject star = transform.Find("star" + (i + 1)).gameObject;
            // Stars shown equal the level minus 1, and only three slots exist; for example, level
            // 3 shows two stars.
            star.SetActive(i < (m_attrLv - 1));
        }

        // 升级按钮
        Button btnUp = transform.Find("btnUp").GetComponent<Button>();
        btnUp.interactable = (m_needStarNum <= Common.GetPlayerGold());
        // The gold check is repeated. When gold suffices, the switch replaces the result with the
        // attribute's cap test.
        if (Common.GetPlayerGold() < m_needStarNum)
        {
            btnUp.interactable = false;
        }
        else
        {
            switch (m_id)
            {
                case 1:
                    // The caps are liveIndex at most 2, recoveryTimeIndex at most 2 and
                    // attackIndex at most 3. Id 4 stays enabled while current plus level lives are
                    // below liveIndex+1.
                    btnUp.interactable = PlayerManager._PlayerData.liveIndex <= 2;
                    break;
                case 2:
                    btnUp.interactable = PlayerManager._PlayerData.recoveryTimeIndex <= 2;
                    break;
                case 3:
                    btnUp.interactable = PlayerManager._PlayerData.attackIndex <= 3;
                    break;
                case 4:
                    btnUp.interactable = (PlayerManager._PlayerData.currentLive + Common.levelLife )< PlayerManager._PlayerData.liveIndex + 1;
                    break;
                default :
                    break;
            }
            // This branch is reached only with enough gold, so a disabled button here means the
            // attribute is capped, and its price is hidden.
            if (m_id < 4)
            {
                if (!btnUp.interactable)
                {
                    hideStarNum();
                }
            }
        }

        // The life row always uses its own frame and never shows stars, overriding the loop above.
        if (m_id == 4)
        {
            transform.Find("iconBg").GetComponent<Image>().sprite = Resources.Load<Sprite>("UpLevelUI/frame2");
            for (int i = 0; i < 3; i++)
            {
                GameObject star = transform.Find("star" + (i + 1)).gameObject;
                star.SetActive(false);
            }
        }
    }

    private void OnUp()
    {
        Debug.Log("升级属性 ！！！");
        // Buying a life is refused once current plus level lives reach the maximum, before any
        // gold is taken.
        if (m_id == 4 && PlayerManager._PlayerData.currentLive + Common.levelLife >= Common.GetMaxLive())
        {
            Debug.Log("体力值已经最高了 ！！！");
            return;
        }
        Common.SubPlayerGold(m_needStarNum);
        int[] curLevels = new int[4] {PlayerManager._PlayerData.liveIndex, 
            PlayerManager._PlayerData.recoveryTimeIndex,
            PlayerManager._PlayerData.attackIndex-1,
            PlayerManager._PlayerData.currentLive-1};

            curLevels[m_id - 1]++;


        // Each case raises its attribute under the same cap RefreshItem uses. Raising liveIndex
        // also grants one life.
        switch (m_id)
        {
            case 1:
                if (PlayerManager._PlayerData.liveIndex <= 2)
                {
                    PlayerManager._PlayerData.liveIndex++;
                    Common.AddPlayerLive(1);
                }
                break;
            case 2:
                if (PlayerManager._PlayerData.recoveryTimeIndex <= 2)
                {
                    PlayerManager._PlayerData.recoveryTimeIndex++;
                }
                break;
            case 3:
                if (PlayerManager._PlayerData.attackIndex <= 3)
                {
                    PlayerManager._PlayerData.attackIndex++;
                }
                break;
            case 4:
                if (PlayerManager._PlayerData.currentLive + Common.levelLife <= 3)
                {
                    Common.AddPlayerLive(1);
                }
                break;
        }
        MusicManager.Instance.PlayMusicEff("purchase");
        PlayerManager.SavePlayer();
        // UpLevelUI listens for this event, refreshes the gold, every row and the hearts, and
        // updates the menu's hearts too.
        EventMgr.Instance.EmitEvent(EventTypeID.RefreshLevelUpItems);
    }

    private void hideStarNum()
    {
        transform.Find("star").gameObject.SetActive(false);
        transform.Find("starText").gameObject.SetActive(false);
    }
}
