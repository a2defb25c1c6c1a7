/*
 * Chasing bear. Each frame it places the bar, checks for the player, walks home when not chasing,
 * and chases only while its child WhiteBearCol reports isOnGround. Its id makes traceTarget flip
 * the sprite toward the player.
 */
using UnityEngine;

public class WhiteBear : MonsterBase
{
    WhiteBearCol BearCol;
    // Start is called before the first frame update
    void Start()
    {
        // initPos is captured here for returnInitPos; a child named "GameObject" carrying
        // WhiteBearCol is required.
        skeletonAni = transform.GetComponent<Spine.Unity.SkeletonAnimation>();
        tweenPath = transform.GetComponent<DG.Tweening.DOTweenPath>();
        id = Monster_data.id[4];
        healthPoint = 3;
        detectionRange = 5f;
        attackRange = 0.5f;
        initPos = transform.position;
        playAni("breath", true);
        monsterName = "WhiteBear";
        transform.name = monsterName;
        offset = 80f;
        CreateBloodStrip();
        CreateKey();
        BearCol = transform.Find("GameObject").transform.GetComponent<WhiteBearCol>();

    }

    // Update is called once per frame
    void Update()
    {
         if(BloodStrip != null)
        {
            Vector3 temp = Camera.main.WorldToScreenPoint(transform.position);
            BloodStrip.transform.position = new Vector3(temp.x, temp.y + offset, temp.z);
        }
        detectionTarget(RoleControl.Instance.standRole.transform.position);
        returnInitPos();
        // The ground check gates only chasing; detection and returning home still run in the air.
        if(!BearCol.isOnGround)
        {
            return;
        }
        traceTarget(RoleControl.Instance.standRole.transform.position);

    }
}
