/*
 * A boss with 5 health whose behaviour depends on level. At level 1 it does not chase and summons
 * one BigDemon, then watches that minion each frame and summons another one second after the
 * previous one is gone. At level 2 it spawns a ring of six minions once in Start and then chases
 * the standing role. It clears Common.isDemonBossDeath at start, and Missile reads that flag to
 * decide whether to home in on this boss.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;

public class DemonBoss : MonsterBase
{
    public GameObject DemonPre;
    public GameObject bigDemonPre;
    public GameObject creBigDemon;
    /// <summary>
    /// isCreateDemon and isDetecDemon form the level-1 summon cycle: the first requests a summon,
    /// and the second is set once the minion exists so that its removal can be detected.
    /// </summary>
    bool isCreateDemon = true;
    bool isDetecDemon = false;
    public int level = 1;


    void Start()
    {
        skeletonAni = transform.GetComponent<SkeletonAnimation>();
        tweenPath = transform.GetComponent<DOTweenPath>();

        BossId = MonsterBoss_data.id[0];
        monsterName = "DemonBoss";
        transform.name = monsterName;
        healthPoint = 5;
        detectionRange = 6;

        playAni("fly", true);
        Common.isDemonBossDeath = false;

        if (level == 2)
        {
            CreateDemon();
        }

        offset = 120.0f;
        CreateBloodStrip();
        CreateKey();
    }

    // Update is called once per frame
    void Update()
    {
        if (BloodStrip != null)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
            BloodStrip.transform.position = new Vector3(pos.x, pos.y + offset, pos.z);
        }
        detectionTarget(RoleControl.Instance.standRole.transform.position);
        if (level == 1)
        {
            if (isDetecDemon)
            {
                isDemonDeath();
            }
            if (isCreateDemon)
            {
                isCreateDemon = false;
                // The summon lands 1 second after the "call" animation starts, and isCreateDemon
                // is cleared first so this block runs once per cycle.
                Invoke("CreateBigDemon", 1.0f);
                skeletonAni.AnimationState.SetAnimation(0, "call", false);
                // Removing the handler before adding it keeps a single callComplete subscription
                // across repeated summons, so "fly" is restored once per completion.
                skeletonAni.AnimationState.Complete -= callComplete;
                skeletonAni.AnimationState.Complete += callComplete;
            }
        }
        if (level == 2)
        {
            traceTarget(RoleControl.Instance.standRole.transform.position);
        }
    }

    private void callComplete(TrackEntry trackEntry)
    {
        skeletonAni.AnimationState.SetAnimation(0, "fly", true);
    }
    /// <summary>
    /// 生成大恶魔
    /// </summary>
    void CreateBigDemon()
    {
        //init big demon.
        creBigDemon = Instantiate(bigDemonPre, transform.parent);
        creBigDemon.name = "BigDemon";
        Vector3 vec = transform.localPosition;
        // The new BigDemon shares the boss's parent and is placed 2 units back along local z from
        // the boss.
        creBigDemon.transform.localPosition = new Vector3(vec.x, vec.y, vec.z - 2);
        creBigDemon.transform.GetComponent<BigDemon>().isGenerateBomb = true;

        creBigDemon.transform.GetComponent<BigDemon>().isNeedFindTarget = false;
        //set flag of having created a big demon.
        creBigDemon.transform.GetComponent<BigDemon>().isCreate = true;
        // From now on Update polls isDemonDeath; creBigDemon compares equal to null once Unity has
        // destroyed it.
        isDetecDemon = true;
    }
    /// <summary>
    /// 生成若干白色恶魔+若干大恶魔
    /// </summary>
    void CreateDemon()
    {

        //offset of the first big demon from the boss.
        Vector3 pos;
        //init white demon.
        GameObject WhiDemonObj;
        WhiDemonObj = Instantiate(DemonPre, transform.parent);
        WhiDemonObj.name = "Demon";
        Vector3 vec = transform.localPosition;
        WhiDemonObj.transform.localPosition = new Vector3(vec.x - 2.5f, vec.y, vec.z);
        WhiDemonObj.transform.GetComponent<Demon>().isNeedFindTarget = false;
        //linear displacement between center demon and create demons.
        Vector3 dis = WhiDemonObj.transform.localPosition - transform.localPosition;
        //rotate 60 degree from dis.X to dis.Z
        //init a big demon beside above white demon
        GameObject bigDemon;
        bigDemon = Instantiate(bigDemonPre, transform.parent);
        bigDemon.name = "BigDemon";
        // Layout: with dis = (-2.5, 0, 0), rotating 60 degrees about +Y gives (-1.25, 0, 2.165)
        // and about -Y gives (-1.25, 0, -2.165), while the mirrored dis3 = (2.5, 0, 0) yields
        // (1.25, 0, ±2.165). The six minions sit on a hexagon of radius 2.5 around the boss, with
        // Demons at 180 and ±60 degrees and BigDemons at 0 and ±120, alternating.
        pos = Quaternion.AngleAxis(60, new Vector3(0, 1, 0)) * dis;
        bigDemon.transform.localPosition = transform.localPosition + pos;
        bigDemon.transform.GetComponent<BigDemon>().isNeedFindTarget = false;


        //rotate 60 degree from dis.X to -dis.Z 
        GameObject bigDemon2;
        bigDemon2 = Instantiate(bigDemonPre, transform.parent);
        bigDemon2.name = "BigDemon";
        Vector3 pos2;
        pos2 = Quaternion.AngleAxis(60, new Vector3(0, -1, 0)) * dis;
        bigDemon2.transform.localPosition = transform.localPosition + pos2;
        bigDemon2.transform.GetComponent<BigDemon>().isNeedFindTarget = false;
        //init GameObject as big demon
        GameObject bigDemon3;
        bigDemon3 = Instantiate(bigDemonPre, transform.parent);
        bigDemon3.name = "BigDemon";
        Vector3 vec2 = transform.localPosition;
        bigDemon3.transform.localPosition = new Vector3(vec2.x + 2.5f, vec2.y, vec2.z);
        bigDemon3.transform.GetComponent<BigDemon>().isNeedFindTarget = false;


        Vector3 dis3 = bigDemon3.transform.localPosition - transform.localPosition;
        //init GameObject as whiteDemon
        GameObject WhiDemonObj3;
        WhiDemonObj3 = Instantiate(DemonPre, transform.parent);
        WhiDemonObj3.name = "Demon";
        Vector3 pos3;
        pos3 = Quaternion.AngleAxis(60, new Vector3(0, -1, 0)) * dis3;
        WhiDemonObj3.transform.localPosition = transform.localPosition + pos3;
        WhiDemonObj3.transform.GetComponent<Demon>().isNeedFindTarget = false;
        //init GameObject as whiteDemon
        GameObject WhiDemonObj4;
        WhiDemonObj4 = Instantiate(DemonPre, transform.parent);
        WhiDemonObj4.name = "Demon";
        Vector3 pos4;
        pos4 = Quaternion.AngleAxis(60, new Vector3(0, 1, 0)) * dis3;
        WhiDemonObj4.transform.localPosition = transform.localPosition + pos4;
        WhiDemonObj4.transform.GetComponent<Demon>().isNeedFindTarget = false;
    }


    /// <summary>
    /// 查看大恶魔状态
    /// </summary>
    void isDemonDeath()
    {
        // Polled every frame at level 1 after a summon; it restarts the summon cycle only when the
        // minion is gone, so each cycle has at most one summoned BigDemon alive.
        if (creBigDemon == null)
        {
            isCreateDemon = true;
            isDetecDemon = false;
        }
    }
}
