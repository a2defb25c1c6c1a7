using UnityEngine;
using Spine.Unity;

public class ChristmasTree : MonoBehaviour
{
    private SkeletonAnimation Ani;
    private bool isFound;

    private void Start()
    {
        Ani = transform.GetComponent<SkeletonAnimation>();
        Ani.AnimationState.SetAnimation(0, "animation", true);
    }

    public void beAttacked()
    {
        // "touch" once, then the idle loop again.
        Ani.AnimationState.SetAnimation(0, "touch", false).Complete += (entry) =>
        {
            Ani.AnimationState.SetAnimation(0, "animation", true);
        };
        // The first hit finds the tree and opens the gift panel.
        if (isFound)
        {
            return;
        }
        isFound = true;
        Common.AddPlayerData(Common.GameType.FindTree);
        PlayerManager.SavePlayer();
        UIPanelManager.ShowUI(UiId.GiftUI);
    }
}
