/*
 * Simple message popup. OnInit copies m_text into its label once, so m_text has to be set before
 * init. The close and OK buttons both just hide NoticeUI.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class NoticeUI : UIBase {

    public string m_text = string.Empty;
    public override void OnInit()
    {
        base.OnInit();
        Text text = transform.Find("text").GetComponent<Text>();
        text.text = m_text;
        var btn = transform.Find("btnClose").GetComponent<Button>();
        btn.onClick.AddListener(OnClose);
        btn = transform.Find("btnOK").GetComponent<Button>();
        btn.onClick.AddListener(OnOK);
    }

    void OnClose()
    {
        UIPanelManager.HideUI(UiId.NoticeUI);
    }

    void OnOK ()
    {
        UIPanelManager.HideUI(UiId.NoticeUI);
    }


}
