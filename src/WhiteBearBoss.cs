using UnityEngine;

/// <summary>
/// The bear's boss: more health and range and a higher bar. It keeps the bear's id, so
/// traceTarget still turns it the way it goes.
/// </summary>
public class WhiteBearBoss : WhiteBear
{
    WhiteBearCol BearCol;

    void Start()
    {
        skeletonAni = transform.GetComponent<Spine.Unity.SkeletonAnimation>();
        tweenPath = transform.GetComponent<DG.Tweening.DOTweenPath>();
        id = Monster_data.id[4];
        BossId = MonsterBoss_data.id[2];
        healthPoint = 5;
        detectionRange = 7f;
        attackRange = 0.5f;
        initPos = transform.position;
        playAni("breath", true);
        monsterName = "WhiteBearBoss";
        transform.name = monsterName;
        offset = 160f;
        CreateBloodStrip();
        CreateKey();
        BearCol = transform.Find("GameObject").transform.GetComponent<WhiteBearCol>();
    }

    void Update()
    {
        if (BloodStrip != null)
        {
            Vector3 temp = Camera.main.WorldToScreenPoint(transform.position);
            BloodStrip.transform.position = new Vector3(temp.x, temp.y + offset, temp.z);
        }
        detectionTarget(RoleControl.Instance.standRole.transform.position);
        returnInitPos();
        if (!BearCol.isOnGround)
        {
            return;
        }
        traceTarget(RoleControl.Instance.standRole.transform.position);
    }
}
