/*
 * The level-start banner plays a one-shot "go" animation and hides its GameObject when that
 * animation completes. It also shows the current level as chapter-stage text derived from the
 * saved level position.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class StartUI : UIBase
{
    public int m_bigLevel = 1;
    public int m_smallLevel = 1;

    public float m_disapperTime = 2f;

    public override void OnInit()
    {
        base.OnInit();
        SkeletonGraphic goAni = transform.Find("Go").transform.GetComponent<SkeletonGraphic>();
        goAni.AnimationState.SetAnimation(0, "go", false);
        // This completion handler deactivates the whole panel once "go" finishes.
        goAni.AnimationState.Complete += goComplete;

        // 关卡
        Text txt = transform.Find("levelText").GetComponent<Text>();
        // The position splits into chapters of six; for example, levelPosIndex 7 gives 7/6+1 = 2
        // and 7%6+1 = 2, shown as "2-2".
        m_bigLevel = PlayerManager._PlayerData.levelPosIndex / 6 + 1;
        m_smallLevel = PlayerManager._PlayerData.levelPosIndex % 6 + 1;
        txt.text = m_bigLevel + "-" + m_smallLevel;
    }

    public void goComplete(TrackEntry trackEntry)
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
    }
}
