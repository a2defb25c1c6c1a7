/*
 * Level-select panel. On init it fills content with one instantiated "UI/levelBtn" prefab per
 * level, and its back button hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectLevelUI : UIBase
{
    public Transform content;
    public override void OnInit()
    {
        base.OnInit();

        // This makes one button per level, with ids from 0, and each label shows id + 1.
        for(int i = 0; i < Common.totalLevel; i++)
        {
            CreateLevel(i);
        }

        var btn = transform.Find("btnBack").transform.GetComponent<Button>();
        btn.onClick.AddListener(OnBack);
    }

    void CreateLevel(int _id)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load("UI/levelBtn"));

        // Assigning the parent keeps the world transform, so the local scale is reset to one right
        // after.
        obj.transform.parent = content;
        obj.transform.localScale = Vector3.one;
        // The id starts at 0, and Level.OnLevel stores it directly into levelPosIndex.
        obj.transform.GetComponent<Level>().levelId = _id;
        obj.transform.Find("Text").transform.GetComponent<Text>().text = "" + (_id + 1);
    }

    void OnBack()
    {
        UIPanelManager.HideUI(UiId.SelectLevelUI);
    }
}
