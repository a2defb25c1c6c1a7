using UnityEngine;

/// <summary>
/// Panels live under UIRoot, named after their UiId with a lower-case first letter (GiftUI ->
/// giftUI). One missing or hidden there is made anew from the prefab UI/&lt;name&gt;, so its OnInit runs
/// for each showing.
/// </summary>
public class UIPanelManager
{
    public static void ShowUI(UiId id, object param = null)
    {
        Transform root = GameObject.Find("UIRoot").transform;
        string name = PanelName(id);
        Transform panel = root.Find(name);
        if (panel != null && !panel.gameObject.activeSelf)
        {
            // Destroyed at once, so its OnDestroy drops its listeners before the new copy's OnInit.
            Object.DestroyImmediate(panel.gameObject);
            panel = null;
        }
        if (panel == null)
        {
            panel = Object.Instantiate(Resources.Load<GameObject>("UI/" + name), root).transform;
            panel.name = name;
        }
        UIBase ui = panel.GetComponent<UIBase>();
        ui.Init();
        panel.gameObject.SetActive(true);
        ui.OnShow(param);
    }

    public static void HideUI(UiId id)
    {
        GameObject root = GameObject.Find("UIRoot");
        Transform panel = root == null ? null : root.transform.Find(PanelName(id));
        if (panel != null)
        {
            panel.gameObject.SetActive(false);
        }
    }

    static string PanelName(UiId id)
    {
        string name = id.ToString();
        return char.ToLower(name[0]) + name.Substring(1);
    }
}
