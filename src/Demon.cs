/*
 * A flying monster with 1 health and detection range 4 that keeps its health bar above itself on
 * screen and each frame passes the standing role's position to the MonsterBase detection, return
 * and chase routines.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;

public class Demon : MonsterBase
{
    // Use this for initialization
    void Start()
    {
        skeletonAni = transform.GetComponent<SkeletonAnimation>();
        tweenPath = transform.GetComponent<DOTweenPath>();

        id = Monster_data.id[0];
        monsterName = "Demon";
        transform.name = monsterName;
        healthPoint = 1;
        detectionRange = 4;
        initPos = transform.position;

        playAni("fly", true);
        tweenPath = transform.GetComponent<DOTweenPath>();

        CreateBloodStrip();
        CreateKey();
    }

    // Update is called once per frame
    void Update()
    {
        if (BloodStrip != null)
        {
            // The health bar follows the monster in screen space, raised by offset pixels.
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
            BloodStrip.transform.position = new Vector3(pos.x, pos.y + offset, pos.z);
        }

        //检测人物
        detectionTarget(RoleControl.Instance.standRole.transform.position);

        returnInitPos();

        traceTarget(RoleControl.Instance.standRole.transform.position);
    }
}
