using UnityEngine;

/// <summary>
/// Base of every panel. OnInit runs once for each copy: at Awake for a panel active in the scene from
/// the start, else when UIPanelManager shows it, before it is activated.
/// </summary>
public class UIBase : MonoBehaviour
{
    bool isInit;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        OnInit();
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnShow(object objParm = null)
    {
    }
}
