/*
 * The task panel fills a scrolling list of TaskItem rows and shows a header counting completed
 * tasks as text and as a bar. The bar is resized as a fraction of the width it had when the panel
 * was initialised.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskUI : UIBase 
{
    // 进度条初始宽度
    private float m_barRealWidth = 0;
    public override void OnInit()
    {
        base.OnInit();

        // 退出按钮
        Button btnBack = transform.Find("btnBack").GetComponent<Button>();
        btnBack.onClick.AddListener(OnBack);
         // 进度条背景初始宽度
        m_barRealWidth = transform.Find("bar").GetComponent<RectTransform>().rect.width;
        // 滚动条初始化
        InitScrollView();

        // 刷新进度条
        RefreshProgressText();
    }

    private void OnBack()
    {
        UIPanelManager.HideUI(UiId.TaskUI);
    }

    // 刷新文本和进度条
    private void RefreshProgressText()
    {
        int curValue = GetCompleTaskNumber();
        int total = Task_data.id.Length;

        Text txt = transform.Find("progressText").GetComponent<Text>();
        txt.text = curValue + "/" + total;

        // The cast keeps the division fractional; for example, 3 of 12 tasks gives 0.25, which is
        // a quarter of the original width.
        RefreshBarPercent((float)curValue / total);
    }

    // 刷新进度条百分比
    private void RefreshBarPercent(float percent)
    {
        RectTransform bar = transform.Find("bar").GetComponent<RectTransform>();
        bar.sizeDelta = new Vector2(percent * m_barRealWidth, bar.rect.height);
    }

    // 获得有多少已完成的任务
    private int GetCompleTaskNumber()
    {
        int value = 0;
        for (int i = 0; i < Task_data.id.Length; i++)
        {
            int curNum = getTotalTargetNumber(i);
            int targetNum = Task_data.targetNum[i];
            // A task counts once the player's progress reaches the required amount.
            if (curNum >= targetNum)
            {
                value++;
            }
        }
        return value;
    }

    /// <summary>
    /// The summation matches TaskItem's: target ids are read along the row until the first 0 pad.
    /// </summary>
    private int getTotalTargetNumber(int index)
    {
        int type = Task_data.type[index];
        int value = 0;
        int maxLength = Task_data.targetID.GetLength(1);
        for (int i = 0; i < maxLength; i++)
        {
            int id = Task_data.targetID[index, i];
            if (id == 0)
                break;
            int cur = Common.GetPlayerData(type, id);
            value += cur;
        }
        return value;
    }

    private void InitScrollView()
    {
        UIVertical vertical = transform.Find("taskList").GetComponent<UIVertical>();
        vertical.InitData();
        // The list has two fewer rows than tasks, and rows from 12 upward are shifted by one, so
        // task 12 is skipped. For example, row 12 shows task 13, and the last row, Length-3, shows
        // task Length-2. The header count still walks every task.
        vertical.InitList(Task_data.id.Length - 2, delegate(Transform itemTransform, int index)
        {
            if (index >= 12)
                index++;
            itemTransform.name = index.ToString();
            TaskItem item = itemTransform.GetComponent<TaskItem>();
            item.InitItem(index);
        });
    }
}
