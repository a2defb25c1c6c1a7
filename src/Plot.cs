/*
 * Builds the story list on Awake. One unlocked entry is shown for every five player levels, up to
 * 20, and 4 minus that many lock entries are shown. Example: level 12 gives 2 unlocked entries
 * (children 1 and 2) and 2 locks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class Plot : MonoBehaviour
{

    public Transform unlockContent;
    public Transform lockContent;
    private VerticalLayoutGroup unlockGroup;
    private VerticalLayoutGroup lockGroup;
    private int level;
    private int unlockNum;
    // Use this for initialization
    void Awake()
    {
        unlockGroup = unlockContent.GetComponent<VerticalLayoutGroup>();
        lockGroup = lockContent.GetComponent<VerticalLayoutGroup>();
        level = PlayerManager._PlayerData.level;
        // Integer division, so levels 0 to 4 unlock nothing and level 5 unlocks one entry.
        unlockNum = level / 5;
        if (unlockNum > 20)
        {
            unlockNum = 20;
        }
        for (int i = 0; i < unlockNum; i++)
        {
            // Child 0 is skipped, so unlockContent needs unlockNum + 1 children.
            unlockContent.GetChild(i + 1).gameObject.SetActive(true);
        }
        // Once unlockNum is 4 or more the bound is zero or negative, so no lock is shown.
        for (int i = 0; i < 4 - unlockNum; i++)
        {
            lockContent.GetChild(i).gameObject.SetActive(true);
        }
    }

    void showLock()
    {
        for (int i = 0; i < 4 - unlockNum; i++)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Guide/cartoonLock"));
            go.transform.parent = lockContent;
            go.transform.localPosition = Vector3.zero;
        }
        unlockContent.gameObject.SetActive(true);
        lockContent.gameObject.SetActive(true);
    }
}
