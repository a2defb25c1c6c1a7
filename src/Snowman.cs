/*
 * Stationary snow throwers. Each frame, while alive, the bar follows the sprite, the player is
 * checked against detectionRange, and a throw starts if none is in progress. A throw plays attack,
 * launches one snowball 0.3 s later at the last seen player position, then blocks new throws for 5
 * s. The looped idle clip is named "death". SnowmanBoss fires two three-ball volleys per cycle
 * with a 6 s cycle at level 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
public class Snowman : MonsterBase
{
    public bool isAttacking;//是否正在攻击
    public float intervalTime;
    public bool isIdle = true;
    public Vector3 TargetPos = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        // healthPoint must be set before CreateBloodStrip, since the bar's maximum comes from it;
        // CreateKey adds a key only when isHaveKey is set.
        skeletonAni = transform.GetComponent<Spine.Unity.SkeletonAnimation>();
        id = Monster_data.id[3];
        healthPoint = 2;
        detectionRange = 5f;
        playAni("death", true);
        monsterName = "Snowman";
        transform.name = monsterName;
        parentTra = transform.parent;
        offset = 80f;
        CreateBloodStrip();
        CreateKey();
    }

    // Update is called once per frame
    void Update()
    {
        // The bar follows even after death, until UpdateBloodStrip destroys it.
        if(BloodStrip != null)
        {
            Vector3 temp = Camera.main.WorldToScreenPoint(transform.position);
            BloodStrip.transform.position = new Vector3(temp.x, temp.y + offset, temp.z);
        }
        // Nothing is detected or thrown once dead.
        if (healthPoint <= 0)
        {
            return;
        }
        detectionTarget(RoleControl.Instance.standRole.transform.position);
        Attack();

        if (isAttacking)
        {
            // Counts from the start of a throw; after 5 s, about 300 frames at 60 fps, another
            // throw is allowed. Each non-lethal hit resets it to 0.
            intervalTime += Time.deltaTime;
            if (intervalTime >= 5)
            {
                isAttacking = false;
                intervalTime = 0;
            }
        }
    }


    /// <summary>
    /// Hides the base version, with no player-life check. TargetPos changes only while in range, so
    /// throws aim at the last seen position.
    /// </summary>
    public void detectionTarget(Vector3 targetVec)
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
    /// Starts at most one throw at a time. When the player leaves range, the idle loop restarts
    /// only once, gated by isIdle.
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
            if(!isIdle)
            {
                playAni("death", true);
               isIdle = true;
               Debug.Log("isIdle -- " + isIdle);
            }
        }
    }

    IEnumerator attackDelay()
    {
        yield return new WaitForSeconds(2f);
        isAttacking = false;
    }

    /// <summary>
    /// Skips the throw if the snowman died during the 0.3 s wait. The name "snowball" matters
    /// because MonsterBase.OnTriggerEnter matches rebounded balls by that name.
    /// </summary>
    IEnumerator attackComplete()
    {
        yield return new WaitForSeconds(0.3f);
        if (healthPoint <= 0)
        {
            yield break;
        }
        GameObject armsObj = Instantiate(Resources.Load("weapon/snowball")) as GameObject;
        Vector3 tempPos = this.transform.localPosition;
        armsObj.transform.name = "snowball";
        armsObj.transform.parent = parentTra;
        armsObj.transform.localScale = Vector3.one;
        // Spawn point is offset (−0.168, 0, +0.545) in the parent's space and turned 90° about X.
        armsObj.transform.localPosition = new Vector3(tempPos.x - 0.168f, tempPos.y, tempPos.z + 0.545f);
        armsObj.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0, 0));
        armsObj.transform.GetComponent<snowball>().Attack(TargetPos);
       
    }

    /// <summary>
    /// UpdateBloodStrip returns early for Snowman names, so the die callback handles stars, the
    /// door and destruction. The door slides MoveDis along X from where it stands over 3 s. The kill
    /// is saved before the animation ends.
    /// </summary>
    public override void beAttacked(Vector3 pos, int attack =1)
    {
        healthPoint -= attack;
        UpdateBloodStrip();
        if (healthPoint <= 0)
        {
            transform.tag = "Untagged";
            TrackEntry trackEntry1 = skeletonAni.AnimationState.SetAnimation(0, "die", false);
            trackEntry1.Complete += (trackEntry) =>
            {
           
                starNum = Random.Range(2,5);
                    helpMethod.Instance.CreateStar(transform,starNum,0.4f,1);
                if (isHaveKey)
                {
                    MusicManager.Instance.PlayMusicEff("openDoor");
                    if (doorObj != null)
                    {
                        doorObj.transform.DOMoveX(doorObj.transform.position.x+MoveDis,3);
                    }
                }

                Destroy(gameObject);
            };
            Common.AddPlayerData(Common.GameType.KillMonster, id, 1);
            if(monsterName == "SnowmanBoss")
            {
                Common.AddPlayerData(Common.GameType.KillBoss, BossId,1);
            }
            PlayerManager.SavePlayer();
            return;
        }
        // A non-lethal hit restarts the 5 s throw cycle and plays the hit clip.
        intervalTime = 0;
        skeletonAni.AnimationState.SetAnimation(0, "hit", false);
    }

    public void HitAni()
    {
        if (skeletonAni == null)
        {
            return;
        }
        skeletonAni.AnimationState.SetAnimation(0, "hit", false);

    }

    void HitComplete(Spine.TrackEntry trackEntry)
    {
        playAni("death", false);
    }
}

/// <summary>
/// Boss variant: 4 health, range 11, and two volleys of three snowballs per throw.
/// </summary>
public class SnowmanBoss : Snowman
{
    public int level = 1;
    void Start()
    {
        // BossId comes from MonsterBoss_data rather than setting id, and no key is created.
        skeletonAni = transform.GetComponent<Spine.Unity.SkeletonAnimation>();
        BossId = MonsterBoss_data.id[1];
        healthPoint = 4;
        detectionRange = 11f;
        playAni("death", true);
        monsterName = "SnowmanBoss";
        transform.name = monsterName;
        parentTra = transform.parent;
        offset = 160f;
        CreateBloodStrip();
    }

    // Update is called once per frame
    void Update()
    {
        if(BloodStrip != null)
        {
            Vector3 temp = Camera.main.WorldToScreenPoint(transform.position);
            BloodStrip.transform.position = new Vector3(temp.x, temp.y + offset, temp.z);
        }
        if (healthPoint <= 0)
        {
            return;
        }
        detectionTarget(RoleControl.Instance.standRole.transform.position);
        Attack();

        if (isAttacking)
        {
            intervalTime += Time.deltaTime;
            // Only level 1 clears isAttacking after 6 s. With any other level nothing here clears
            // it, so only the first throw happens.
            if(level == 1 && intervalTime>=6)
            {
               isAttacking = false;
                intervalTime = 0; 
            }
        }
    }

    void Attack()
    {
        if (isFindTarget)
        {
            if (!isAttacking)
            {
                isAttacking = true;
                skeletonAni.AnimationState.SetAnimation(0, "attack", false);
                StartCoroutine(attackComplete(0.3f));
            }
        }
        else
        {  
            if(!isIdle)
            {
                playAni("death", true);
               isIdle = true;
               Debug.Log("isIdle -- " + isIdle);
            }
        }
    }

    IEnumerator attackDelay(float _time)
    {
        yield return new WaitForSeconds(_time);
        isAttacking = false;
    }


    /// <summary>
    /// First volley at 0.3 s, then attack2 1.4 s later plays attack again and fires its volley 0.3
    /// s after that, so volleys land at 0.3 s and 2.0 s.
    /// </summary>
    IEnumerator attackComplete(float _time)
    {
        yield return new WaitForSeconds(_time);
        create();
        Invoke("attack2",1.4f);
    }

    void attack2()
    {
        if(healthPoint <= 0 )
        {
            return;
        }
        skeletonAni.AnimationState.SetAnimation(0, "attack", false);
        Debug.Log("--------------------------------------------------------------------------------------   attack2");
        Invoke("create",0.3f);
    }

    /// <summary>
    /// Skips if dead; otherwise fires one straight, one anticlockwise and one clockwise ball.
    /// </summary>
    void create()
    {
        if (healthPoint <= 0)
        {
            return;
        }
        CreateSnowball(0);
        CreateSnowball(1);
        CreateSnowball(2);
    }

    void CreateSnowball(int index)
    {
        GameObject armsObj = Instantiate(Resources.Load("weapon/snowball")) as GameObject;
        Vector3 tempPos = this.transform.localPosition;
        armsObj.transform.name = "snowball";
        armsObj.transform.parent = parentTra;
        armsObj.transform.localScale = Vector3.one;
        armsObj.transform.localPosition = new Vector3(tempPos.x - 0.168f, tempPos.y, tempPos.z + 0.545f);
        armsObj.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0, 0));
        snowball script = armsObj.transform.GetComponent<snowball>();
        // An index outside 0–2 leaves the spawned ball without any Attack call.
        switch(index)
        {
            case 0:
               script.Attack(TargetPos);
                break;
            case 1:
               script.AttackAnticlockwise(TargetPos);
                break;
            case 2:
               script.AttackClockwise(TargetPos);
                break;
        }
    }
}
