using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectLevelUI : UIBase
{
    public Transform content;
    public override void OnInit()
    {
        base.OnInit();

        // This makes 24 buttons with ids 0 to 23, and each label shows id + 1.
        for(int i = 0; i < 24; i++)
        {
            CreateLevel(i);
        }

        var btn = transform.Find("btnBack").transform.GetComponent<Button>();
        btn.onClick.AddListener(OnBack);
    }

    void CreateLevel(int _id)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("UI/levelBtn"));

        // Setting parent keeps the world transform, so the scale is reset to 1 under the content.
        obj.transform.parent = content;
        obj.transform.localScale = Vector3.one;
        obj.transform.GetComponent<Level>().levelId = _id;
        obj.transform.Find("Text").transform.GetComponent<Text>().text = "" + (_id + 1);
    }

    void OnBack()
    {
        UIPanelManager.HideUI(UiId.SelectLevelUI);
    }
}
