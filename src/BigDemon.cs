using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// 大恶魔. Like Demon, with 2 hp. DemonBoss sets isCreate on the one it summons, and
/// MonsterBase.DieComplete leaves a Missile from bombPre while the boss lives.
/// </summary>
public class BigDemon : MonsterBase
{
    public bool isCreate;//是否由Boss生成

    void Start()
    {
        skeletonAni = transform.GetComponent<SkeletonAnimation>();
        tweenPath = transform.GetComponent<DOTweenPath>();

        id = Monster_data.id[1];
        monsterName = "BigDemon";
        // RoleControl and Bomb match this exact name.
        transform.name = monsterName;
        healthPoint = 2;
        detectionRange = 4;
        initPos = transform.position;

        playAni("fly", true);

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

        detectionTarget(RoleControl.Instance.standRole.transform.position);

        returnInitPos();

        traceTarget(RoleControl.Instance.standRole.transform.position);
    }
}
