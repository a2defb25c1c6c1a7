/*
 * Gift panel that freezes time whenever it is enabled and restores it on back. On init it loads
 * the player data and builds one gift list row for each m_satisfactions entry.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class SendGiftUI : UIBase {

    public float[] m_satisfactions = { 1f, 0.6f, 0.4f };

    public override void OnInit()
    {
        base.OnInit();
        PlayerManager.InitPlayer();
        InitScrollView();
        var btnBack = transform.Find("btnBack").GetComponent<Button>();
        btnBack.onClick.AddListener(OnBack);
    }

    void OnEnable()
    {
        Time.timeScale = 0;
    }

    void OnBack()
    {
        Time.timeScale = 1;
        UIPanelManager.HideUI(UiId.GiftUI);
    }

    void InitScrollView()
    {
        var verticalScrollView = transform.Find("giftList").GetComponent<UIVertical>();

        verticalScrollView.InitData();
        verticalScrollView.InitList(m_satisfactions.Length, (Transform itemTransform, int index) =>
        {
            itemTransform.name = index.ToString();
            GiftItem item = itemTransform.GetComponent<GiftItem>();
            // Each row gets a one-based number and its satisfaction value: row 0 gets 1 and 1f,
            // and row 2 gets 3 and 0.4f.
            item.InitItem(index + 1, m_satisfactions[index]);
        });
    }

}
