using UnityEngine;

/// <summary>
/// What Santa Claus and the elk share: the rope, the swap of swinger and pivot, and being hurt.
/// </summary>
public class RoleBase : MonoBehaviour
{
    public Rigidbody body;
    public RoleId roleId;
    // True until a wall is touched; set again when the role leaves it.
    public bool isExitCollider = true;
    public float leafRotateCoe = 1;

    /// <summary>
    /// Keeps this root at curDis from the pivot on the XZ plane, at its own height.
    /// </summary>
    public void changeLineLength(GameObject pivot)
    {
        Vector3 dir = transform.position - pivot.transform.position;
        dir.y = 0;
        Vector3 pos = pivot.transform.position + dir.normalized * RoleControl.Instance.curDis;
        transform.position = new Vector3(pos.x, transform.position.y, pos.z);
    }

    public void resetLength()
    {
        RoleControl.Instance.changeLengthIndex = 0;
        RoleControl.Instance.curDis = RoleControl.Instance.initDis;
    }

    public void changeRotateDir(RoleId id)
    {
        RoleControl.Instance.changeRotateDir(id);
    }

    /// <summary>
    /// This role becomes the swinger and runs.
    /// </summary>
    public void toFrontRun()
    {
        PlayBody(roleId == RoleId.SANTACLAUS ? RoleControl.Instance.santaClausMovedAni : RoleControl.Instance.elkMoveAni, "run");
    }

    /// <summary>
    /// This role becomes the pivot and stands.
    /// </summary>
    public void frontChange()
    {
        PlayBody(roleId == RoleId.SANTACLAUS ? RoleControl.Instance.santaClausStandAni : RoleControl.Instance.elkStandAni, "stand");
    }

    /// <summary>
    /// A wall bump: the hit action, and the swing slows down.
    /// </summary>
    public void hitFun()
    {
        RoleControl.Instance.changeActSkin("1008_hit", "1008", false);
        RoleControl.Instance.speedGearDown();
    }

    /// <summary>
    /// Costs one level life unless invincible or out of lives; at no life left the role sleeps.
    /// </summary>
    public void beAttacked()
    {
        RoleControl roleControl = RoleControl.Instance;
        if (roleControl.isInvincible || roleControl.GetCurLife() <= 0)
        {
            return;
        }
        Common.AddLevelLife(-1);
        roleControl.beHitFrame();
        roleControl.changeActSkin("1008_hit", "1008", false);
        if (PlayerManager._PlayerData.isShakeOpen)
        {
            Handheld.Vibrate();
        }
        if (roleControl.GetCurLife() <= 0)
        {
            EventMgr.Instance.EmitEvent(EventTypeID.DoSleep);
        }
    }

    // The body takes the skeleton data and loops the animation.
    private void PlayBody(Spine.Unity.SkeletonDataAsset data, string animation)
    {
        Spine.Unity.SkeletonAnimation skeAni = roleId == RoleId.SANTACLAUS
            ? RoleControl.Instance.SantaClausSkeleton : RoleControl.Instance.ElkSkeleton;
        skeAni.skeletonDataAsset = data;
        skeAni.Initialize(true);
        skeAni.AnimationState.SetAnimation(0, animation, true);
    }
}
