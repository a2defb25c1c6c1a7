/*
 * A stationary monster with 3 health that throws a weapon at the standing role. While the role is
 * within 5 units it plays "attack", and 0.3 seconds later it spawns a "weapon/arms" object beside
 * itself aimed at the role's last seen position; a 5 second cooldown separates throws. A hit it
 * survives restarts that cooldown. A fatal hit plays "die" and records the kill; when the
 * animation completes it drops stars, opens its door if it holds the key, and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// 小矮人
/// </summary>
public class Dwarf : MonsterBase
{
    /// <summary>
    /// isIdle records whether the looping "death" animation, used here as the resting pose, is
    /// already playing, so it is restarted only once when the role leaves range.
    /// </summary>
    bool isAttacking = false;
    bool isIdle = true;
    Vector3 TargetPos = Vector3.zero;
    float intervalTime = 0;

    // Use this for initialization
    void Start()
    {
        skeletonAni = transform.GetComponent<SkeletonAnimation>();

        id = Monster_data.id[2];
        healthPoint = 3;
        detectionRange = 5;

        playAni("death", true);

        monsterName = "Dwarf";
        transform.name = monsterName;
        parentTra = transform.parent;
        offset = 70;
        CreateBloodStrip();
        CreateKey();
    }

    void Update()
    {
        if (BloodStrip != null)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
            BloodStrip.transform.position = new Vector3(pos.x, pos.y + offset, pos.z);
        }

        // Once dead, no detection or throws happen while "die" plays.
        if (healthPoint <= 0)
        {
            return;
        }
        detectionTarget(RoleControl.Instance.standRole.transform.position); 
        Attack();

        //攻击CD 
        if (isAttacking)
        {
            intervalTime += Time.deltaTime;
            // Example: a throw at t=0 ends the cooldown at t=5, but a hit at t=4 resets
            // intervalTime and delays the next possible throw to t=9.
            if (intervalTime >= 5)
            {
                isAttacking = false;
                intervalTime = 0;
            }
        }
    }

    /// <summary>
    /// Hides the base version; TargetPos is updated only while the role is in range, so a throw
    /// that fires after the role leaves still aims at its last position inside range.
    /// </summary>
    new public void detectionTarget(Vector3 targetVec)
    {
        float dis = (targetVec - transform.position).magnitude;
        if (dis <= detectionRange)
        {
            isFindTarget = true;
            isIdle = false;
            TargetPos = targetVec;
        }
        else
        {
            isFindTarget = false;
        }
    }

    /// <summary>
    /// 触发后进行攻击和后续
    /// </summary>
    void Attack()
    {
        if (isFindTarget)
        {
            if (!isAttacking)
            {
                isAttacking = true;
                skeletonAni.AnimationState.SetAnimation(0, "attack", false);
                StartCoroutine(attackComplete());
            }
        }
        else
        {
            if (!isIdle)
            {
                playAni("death", true);
                isIdle = true;
            }
        }
    }

    /// <summary>
    /// 攻击CD   废弃
    /// </summary>
    /// <returns></returns>
    private IEnumerator attackDelay()
    {
        yield return new WaitForSeconds(5.0f);
        isAttacking = false;
    }

    private IEnumerator attackComplete()
    {
        yield return new WaitForSeconds(0.3f);
        // Dying during the 0.3 second wind-up cancels the throw.
        if (healthPoint <= 0)
        {
            yield break;
        }
        GameObject armsObj = (GameObject)Instantiate(Resources.Load("weapon/arms"));
        Vector3 tempPos = transform.localPosition;
        armsObj.transform.name = "arms";
        armsObj.transform.parent = parentTra;
        armsObj.transform.localScale = Vector3.one;
        // The weapon is spawned under the dwarf's parent, 0.34 to the left in local x and rotated
        // 90 degrees about x, then given the target position and this dwarf's GameObject.
        armsObj.transform.localPosition = new Vector3(tempPos.x - 0.34f, tempPos.y, tempPos.z);
        armsObj.transform.localRotation = Quaternion.Euler(new Vector3(90.0f, 0, 0));
        armsObj.transform.GetComponent<arms>().Attack(TargetPos,gameObject);
    }

    /// <summary>
    /// beattacked
    /// </summary>
    public override void beAttacked(Vector3 pos, int attack = 1)
    {
        healthPoint -= attack;
        UpdateBloodStrip();

        if (healthPoint <= 0)
        {
            transform.tag = "Untagged";
            skeletonAni.AnimationState.SetAnimation(0, "die", false);
            skeletonAni.AnimationState.Complete += DieComplete;
            // The kill is recorded under this dwarf's Monster_data id and saved at once.
            Common.AddPlayerData(Common.GameType.KillMonster, id);
            PlayerManager.SavePlayer();
        }
        else
        {
            intervalTime = 0;
            skeletonAni.AnimationState.SetAnimation(0, "hit", false);
        }

    }

    public override void DieComplete(TrackEntry trackEntry)
    {
        Debug.Log("-------------------------  DieComplete");
        // The integer Random.Range excludes its upper bound, so 2 to 4 stars drop.
        starNum = Random.Range(2, 5);
        helpMethod.Instance.CreateStar(transform, starNum, 0.4f);

        if (isHaveKey)
        {
            MusicManager.Instance.PlayMusicEff("openDoor");
            if (doorObj != null)
            {
                // The door slides MoveDis along world x over 3 seconds; a missing door only skips
                // the slide, and the sound still plays.
                doorObj.transform.DOMoveX(doorObj.transform.position.x + MoveDis, 3.0f);
            }
        }
        Destroy(gameObject);
    }

    public void HitAni()
    {
        Debug.Log(" -------------------------  HitAni");
        // Guards let HitAni be called safely before Start has run or after death.
        if (skeletonAni == null)
        {
            return;
        }
        if (healthPoint <= 0)
        {
            return;
        }
        skeletonAni.AnimationState.SetAnimation(0, "hit", false);

    }

    private void HitComplete(TrackEntry trackEntry)
    {
        playAni("death",false);
        Debug.Log("-------------------------  HitComplete");

    }
}
