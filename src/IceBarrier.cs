/*
 * An ice barrier that loops its animation. When hit, it plays a one-shot touch animation and
 * blocks role clicks for one second. It then restores the loop, opens the level-up panel and
 * re-enables clicks.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class IceBarrier : MonoBehaviour {

    SkeletonAnimation Ani;

    // Use this for initialization
    void Start()
    {
        Ani = transform.GetComponent<SkeletonAnimation>();
        RecoverAni();
    }

    public void beAttacked()
    {
        Ani.AnimationState.SetAnimation(0, "touch", false);
        RoleControl.Instance.isCanClick = false;
        // Invoke looks the method up by name, so this string must match the delay method below.
        Invoke("delay", 1.0f);
    }
    private void delay()
    {
        RecoverAni();
        UIPanelManager.ShowUI(UiId.UpLevelUI);
        RoleControl.Instance.isCanClick = true;

    }
    public void RecoverAni()
    {
        Ani.AnimationState.SetAnimation(0, "animation", true);
    }

}
