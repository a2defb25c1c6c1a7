/*
 * A Spine-animated prize house. On start it loops an idle animation and swaps an attachment chosen
 * by awardIndex. On its first hit it plays a one-shot animation and asks helpMethod to spawn a
 * random number of stars. isGetAward makes the payout happen once, and ChangeState marks the house
 * opened without paying anything.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class ChristmasHouse : MonoBehaviour {

    private SkeletonAnimation Ani;
    // 奖品index
    public int awardIndex = 0;

    // 奖品数量
    public int awardNum = 0;

    // 是否已经开奖
    private bool isGetAward = false;

	// Use this for initialization
	void Start () {

        Ani = transform.GetComponent<SkeletonAnimation>();
        Ani.AnimationState.SetAnimation(0, "eject_again", true);
        string attach = "house_dd";
        // awardIndex 0 to 3 picks the attachment, and any other value keeps "house_dd"; for
        // example, 2 puts "house_wz" into slot "house_ys".
        switch (awardIndex)
        {
            case 0:
                attach = "house_dd";
                break;
            case 1:
                attach = "house_star";
                break;
            case 2:
                attach = "house_wz";
                break;
            case 3:
                attach = "house_ys";
                break;
        }
        Ani.separatorSlots[0].Skeleton.SetAttachment("house_ys", attach);


	}

    public void beAttacked()
    {
        if (isGetAward)
            return;
        isGetAward = true;
        Ani.AnimationState.SetAnimation(0, "eject_1", false);
        // 随机一定金币数
        awardNum = Random.Range(2, 8);
        helpMethod.Instance.CreateStar(this.transform, awardNum, 0.3f, awardIndex);
    }

    public void ChangeState()
    {
        isGetAward = true;
        // The component is fetched again here, so this works even when called before Start has
        // run.
        Ani = transform.GetComponent<SkeletonAnimation>();
        Ani.AnimationState.SetAnimation(0, "eject_1", false);
    }
}
