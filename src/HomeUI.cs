/*
 * Drives the home screen: OnInit wires the task, settings, level-select and notepad buttons to
 * their handlers. A scene loader can report progress through RefreshLoadText and then pass its
 * pending AsyncOperation to ShowJumpButton. The jump button only sets allowSceneActivation on that
 * stored operation, so the scene switch waits until the player presses it. The notepad button
 * opens the plot canvas and shows the skip control one second later. ClickCartoon hides the canvas
 * but leaves the skip control as it is.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Spine.Unity;
using Spine;
public class HomeUI : UIBase {

    AsyncOperation m_async;
    public GameObject plotCanvas;
    bool isAniOver;
    public override void OnInit()
    {
        base.OnInit();

        // The label starts at 0 so it shows a value before any progress report arrives.
        RefreshLoadText(0);
        var btn = transform.Find("btnTask").GetComponent<Button>();
        btn.onClick.AddListener(OnTask);

        btn = transform.Find("btnSet").GetComponent<Button>();
        btn.onClick.AddListener(OnSet);

        btn = transform.Find("btnSelectLevel").GetComponent<Button>();
        btn.onClick.AddListener(OnSelectLevel);

        btn = transform.Find("btnNotepad").GetComponent<Button>();
        btn.onClick.AddListener(OnNotepad);
    }

    /// <summary>
    /// OnJumpScene uses the operation stored here, so this has to run before the jump button can be
    /// pressed.
    /// </summary>
    public void ShowJumpButton(AsyncOperation async)
    {
        m_async = async;
        var btn = transform.Find("btnJump").GetComponent<Button>();
        btn.gameObject.SetActive(true);
        btn.onClick.AddListener(OnJumpScene);
    }

    void OnJumpScene()
    {
        m_async.allowSceneActivation = true;
    }

    /// <summary>
    /// Writes the bare number, so 42 shows as "42" with no percent sign.
    /// </summary>
    public void RefreshLoadText(int percent)
    {
        var text = transform.Find("progressText").GetComponent<Text>();
        text.text = percent.ToString();
    }

    /// <summary>
    /// 设置
    /// </summary>
    void OnSet()
    {
        UIPanelManager.ShowUI(UiId.SetUI);
    }

    /// <summary>
    /// 任务
    /// </summary>
    void OnTask()
    {
        UIPanelManager.ShowUI(UiId.TaskUI);
    }

    /// <summary>
    /// 剧情
    /// </summary>
    void OnNotepad()
    {
        plotCanvas.SetActive(true);
        Invoke("showSkip", 1f);

    }
    public GameObject skip;
    void showSkip()
    {
        skip.SetActive(true);
    }
    /// <summary>
    /// 跳过剧情
    /// </summary>
    public void ClickCartoon()
    {
        plotCanvas.SetActive(false);
    }

    /// <summary>
    /// 选关
    /// </summary>
    void OnSelectLevel()
    {
        UIPanelManager.ShowUI(UiId.SelectLevelUI);
    }
}
