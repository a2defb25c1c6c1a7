/*
 * Loops a tree's idle animation and, when hit, plays a one-off touch animation before looping
 * again.
 */
using UnityEngine;
using Spine.Unity;

public class PineTree : MonoBehaviour
{
    private SkeletonAnimation Ani;

    private void Start()
    {
        Ani = transform.GetComponent<SkeletonAnimation>();
        Ani.AnimationState.SetAnimation(0, "animation", true);
    }

    /// <summary>
    /// Virtual so ChristmasTree can add its first-find reward after this animation starts.
    /// </summary>
    public virtual void beAttacked()
    {
        // "touch" once, then the idle loop again.
        Ani.AnimationState.SetAnimation(0, "touch", false).Complete += (entry) =>
        {
            Ani.AnimationState.SetAnimation(0, "animation", true);
        };
    }
}
