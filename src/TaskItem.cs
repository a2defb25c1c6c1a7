/*
 * A single row in the task list. InitItem first loads the task's texts, summed progress and target
 * from the Task_data tables. It then fills the title, description and progress labels. Finally it
 * picks one of three looks: not started, in progress or complete. Progress is the sum of the
 * player data for every target id listed in the task's row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TaskItem : MonoBehaviour 
{
    private int m_curValue = 0;
    private int m_totalValue = 0;
    private string m_tittle = string.Empty;
    private string m_des = string.Empty;
    private string m_itemName = string.Empty;

    // 初始化任务
    public void InitData(int id)
    {
        // id indexes the Task_data arrays directly, as a 0-based index.
        m_tittle = Common.GetLanguageTextByID(Task_data.taskTittle[id]);
        m_des = Common.GetLanguageTextByID(Task_data.taskDes[id]);
        // m_curValue is the summed progress across all of the task's targets, not a single
        // counter.
        m_curValue = getTotalTargetNumber(id);
        m_totalValue = Task_data.targetNum[id];

        int languageID = GetTittleLanguageID(id);
        // -1 means the type has no name table, so m_itemName keeps its previous value, which is
        // empty on a fresh item.
        if(languageID != -1)
            m_itemName = Common.GetLanguageTextByID(languageID);
    }

    private int GetTittleLanguageID(int id)
    {
        int type = Task_data.type[id];
        // Only the first target in the row supplies the name.
        int objectID = Task_data.targetID[id, 0];
        Debug.Log("task name id =" + objectID);
        switch (type)
        {
            case 1 : // 怪物
                // Target ids are 1-based, so 1 is subtracted to index the name tables.
                return Monster_data.NameId[objectID - 1];
            case 2 :
                return MonsterBoss_data.NameId[objectID - 1];
            default :
                Debug.Log("out of array !!!");
                break;
        }
        return -1;
    }

    private int getTotalTargetNumber(int index)
    {
        int type = Task_data.type[index];
        int value = 0;
        // Each targetID row is padded with 0 after its last id, and the loop stops at the first 0.
        // For example, row {5, 9, 0} sums the player data for ids 5 and 9.
        for (int i = 0; i < Task_data.targetID.GetLength(1); i++)
        {
            int id = Task_data.targetID[index, i];
            if (id == 0)
                break;
           int cur =  Common.GetPlayerData(type, id);
            value += cur;
        }
        return value;
    }

    public void InitItem(int id)
    {
        InitData(id);

        // 标题
        Text tittle = transform.Find("tittleText").GetComponent<Text>();
        // "@" in the title is replaced by the item name, and "@" in the description by the target
        // amount.
        tittle.text = m_tittle.Replace("@", m_itemName);

        // 描述
        Text des = transform.Find("desText").GetComponent<Text>();
        des.text = m_des.Replace("@", m_totalValue.ToString());

        // 进度
        Text progress = transform.Find("progressText").GetComponent<Text>();
        progress.text = m_curValue + "/" + m_totalValue;

        // 良好状态
        transform.Find("stateIcon").gameObject.SetActive(m_curValue >= m_totalValue);
        // 进度
        transform.Find("progressText").gameObject.SetActive(m_curValue < m_totalValue);
        Debug.Log("curValue = " + m_curValue + " ,m_totalValue = " + m_totalValue);
        // Progress of 0 or less gives circle1/cup1, partial progress gives circle2/cup2, and
        // reaching the target gives itemBg2/circle3/cup3 together with the state icon.
        if (m_curValue < m_totalValue)
        {
            transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("TaskUI/itemBg1", typeof(Sprite)) as Sprite;
            if (m_curValue <= 0)
            {
                transform.Find("iconBg").GetComponent<Image>().sprite = Resources.Load("TaskUI/circle1", typeof(Sprite)) as Sprite;
                transform.Find("icon").GetComponent<Image>().sprite = Resources.Load("TaskUI/cup1", typeof(Sprite)) as Sprite;
            }
            else
            {
                transform.Find("iconBg").GetComponent<Image>().sprite = Resources.Load("TaskUI/circle2", typeof(Sprite)) as Sprite;
                transform.Find("icon").GetComponent<Image>().sprite = Resources.Load("TaskUI/cup2", typeof(Sprite)) as Sprite;
            }
        }
        else
        {
            transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("TaskUI/itemBg2", typeof(Sprite)) as Sprite;
            transform.Find("iconBg").GetComponent<Image>().sprite = Resources.Load("TaskUI/circle3", typeof(Sprite)) as Sprite;
            transform.Find("icon").GetComponent<Image>().sprite = Resources.Load("TaskUI/cup3", typeof(Sprite)) as Sprite;
        }
    }

}
