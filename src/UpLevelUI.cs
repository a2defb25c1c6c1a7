/*
 * The level-up panel pauses the game while enabled and shows the gold, the hearts and a list of
 * UpLevelItem rows. OnInit wires the back button, draws everything once and subscribes
 * RefreshItems to RefreshLevelUpItems. An item purchase redraws the gold, all rows, the panel's
 * hearts and the hearts in normalMenuUI. OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpLevelUI : UIBase 
{
    public override void OnInit()
    {
        base.OnInit();
        // 退出按钮
        Button btnBack = transform.Find("btnBack").GetComponent<Button>();
        btnBack.onClick.AddListener(OnBack);

        RefreshStarText();
        RefreshHeart();
        InitScrollView();
        EventMgr.Instance.RegisterEvent(EventTypeID.RefreshLevelUpItems, RefreshItems);
    }

    private void OnEnable()
    {
        // A timeScale of 0 freezes scaled game time while the panel is open, and OnBack sets it
        // back to 1.
        Time.timeScale = 0.0f;
        RefreshItems();
    }
    public void OnDestroy()
    {
        EventMgr._instance.UnRegisterEvent(EventTypeID.RefreshLevelUpItems, RefreshItems);
    }
    private void OnBack()
    {
        Time.timeScale = 1.0f;
        UIPanelManager.HideUI(UiId.UpLevelUI);
    }

    // 刷新金币显示
    private void RefreshStarText()
    {
        Text txt = transform.Find("starText").GetComponent<Text>();
        txt.text = Common.getGold().ToString();
    }

    // 刷新红心显示
    private void RefreshHeart()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Clones from earlier refreshes are removed first. Destroy takes effect at the end of
            // the frame, so childCount stays stable during this loop.
            if(transform.GetChild(i).name == "heart(Clone)")
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }

        int max = Common.GetMaxLive();
        // The template heart serves as the first heart, so max-1 clones follow it, each 60 units
        // further right. For example, max 5 places clones at +60 through +240.
        for (int i = 0; i < max - 1; i++)
        {
            Transform trans = transform.Find("heart");
            GameObject obj = Instantiate(transform.Find("heart").gameObject, transform);
            // Clone i is greyed when i > lives-2. For example, with 3 lives, clones 0 and 1 stay
            // full and the rest show heart2.
            if (i > PlayerManager._PlayerData.currentLive + Common.levelLife - 2)
            {
                Image heartImage = obj.GetComponent<Image>();
                heartImage.sprite = Resources.Load<Sprite>("MenuUI/heart2");
             
            }
            obj.transform.localPosition = trans.localPosition + Vector3.right * 60 * (i+1);
        }
    }

    // 滚动条初始化
    private void InitScrollView()
    {
        UIVertical vertical = transform.Find("upLevelList").GetComponent<UIVertical>();
        vertical.InitData();
        vertical.InitList(Up_data.id.Length, delegate(Transform itemTransform, int index)
        {
            itemTransform.name = index.ToString();
            UpLevelItem item = itemTransform.GetComponent<UpLevelItem>();
            // Rows are 0-based but UpLevelItem ids are 1-based.
            item.InitItem(index + 1);
        });
    }

    // 刷新
    public void RefreshItems()
    {
        RefreshStarText();
        Transform content = transform.Find("upLevelList/Viewport/Content");
        foreach (Transform trans in content)
        {
            // 获取该物体的组件脚本
            UpLevelItem item = trans.GetComponent<UpLevelItem>();
            item.RefreshItem();
        }
        RefreshHeart();
        // The menu is found by its scene object name "normalMenuUI".
        GameObject MenuUI = GameObject.Find("normalMenuUI");
        GameMenuUI menuUI = MenuUI.transform.GetComponent<GameMenuUI>();
        menuUI.RefreshHeart();
    }
}
