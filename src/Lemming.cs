/*
 * A stationary creature that blows itself up when a role lingers nearby. Each frame it checks the
 * standing role and then the moving role against a 2-unit range, showing the range marker and
 * building up stayTime while either is inside, and resetting it when neither is. After 0.8 seconds
 * it plays "blink" once, then bursts. Another 0.4 seconds later it damages the elk if a role is
 * still in range, drops stars and destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// 旅鼠
/// </summary>
public class Lemming : MonsterBase
{
    private float stayTime = 0.0f;          //停留时间
    bool isBooming;
    public ParticleSystem boomPraticle;
    GameObject rangeObj;
    SkeletonAnimation rangAni;
    // Use this for initialization
    void Start()
    {
        skeletonAni = transform.GetComponent<SkeletonAnimation>();
        rangeObj = transform.Find("range").gameObject;
        rangAni = rangeObj.transform.GetComponent<SkeletonAnimation>();

        monsterName = "Lemming";
        transform.name = monsterName;
        healthPoint = 0;
        detectionRange = 2;

        playAni("death", true);
    }

    // Update is called once per frame
    void Update()
    {
        detectionTarget();

        Boom();
    }

    /// <summary>
    /// 检测人物
    /// </summary>
    new private void detectionTarget()
    {
        float dis = (RoleControl.Instance.standRole.transform.position - transform.position).magnitude;
        if (dis <= detectionRange)
        {
            isFindTarget = true;
            // stayTime must build up without a break: a single frame with both roles out of range
            // resets it to 0.
            stayTime += Time.deltaTime;

            rangeObj.SetActive(true);
        }
        else
        {
            float dis2 = (RoleControl.Instance.moverRole.transform.position - transform.position).magnitude;
            if (dis2 <= detectionRange)
            {
                isFindTarget = true;
                stayTime += Time.deltaTime;

                rangeObj.SetActive(true);
            }
            else
            {
                isFindTarget = false;
                stayTime = 0;
                rangeObj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 旅鼠自爆
    /// </summary>
    private void Boom()
    {
        if (stayTime >= 0.8f&&!isBooming)
        {
            // isBooming stops the blink from restarting while stayTime stays above 0.8.
            isBooming = true;
            TrackEntry trackEntry = skeletonAni.AnimationState.SetAnimation(0, "blink", false);
            trackEntry.Complete += delegate
            {
                boomPraticle.Play();
                Invoke("boomComplete", 0.4f);
            };
        }
    }

    private void boomComplete()
    {
        if (isFindTarget)
        {
            // The damage always goes to the elk's component, whichever role is in range.
            RoleControl.Instance.elk.transform.GetComponent<elkControl>().beAttacked();
        }
        starNum = Random.Range(2, 5);
        helpMethod.Instance.CreateStar(transform, starNum, 0.4f);
        Destroy(gameObject);
    }
}
