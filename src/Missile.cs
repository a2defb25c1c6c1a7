/*
 * A projectile that stays idle until something hits it, then flies at the DemonBoss. beAttacked
 * turns it away from the attacker, starts its animation and a scale pulse, and sets isAttack.
 * Update then moves it forward at 5 units per second, steering toward the boss while
 * Common.isDemonBossDeath is false and flying straight otherwise. Hitting the boss deals 1 damage
 * to it; hitting a wall makes it explode and damages roles within 2 units.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// 导弹
/// </summary>
public class Missile : MonoBehaviour
{
    [SpineAnimation]
    public SkeletonAnimation Ani;                       //导弹动画
    private bool isAttack;                              //是否触发
    public ParticleSystem particleBoom;                 //爆炸特效
    /// <summary>
    /// isCollider makes each explosion happen only once and stops straight flight after impact.
    /// </summary>
    private bool isCollider;                            //是否触碰到目标
    private float angle;                                //旋转角度
    private float speed=5.0f;
    private Vector3 beHitDir = Vector3.zero;
    private Vector3 initScale = new Vector3(0.5f, 0.5f, 0.5f);
    private float scaleNum = 0.5f;
    /// <summary>
    /// Passed to DORotate as a duration in seconds, not as a turning rate.
    /// </summary>
    private float rotateSpeed = 1.5f;

    // Use this for initialization
    void Start()
    {
        transform.localScale = initScale;
        transform.name = "Missile";
    }

    // Update is called once per frame
    void Update()
    {
        if (isAttack)
        {
            if (Common.isDemonBossDeath)
            {
                if (isCollider)
                {
                    return;
                }
                transform.Translate(new Vector3(0, 0, 1.0f) * Time.deltaTime * speed,Space.Self);
            }
            else
            {
                // The boss is looked up by name every frame; if no DemonBoss exists while
                // isDemonBossDeath is false, the missile does not move.
                GameObject boss = GameObject.Find("DemonBoss");
                Transform trans = boss == null ? null : boss.transform;
                if (trans != null)
                {
                    transform.Translate(new Vector3(0, 0, 1.0f) * Time.deltaTime * speed, Space.Self);

                    // Vector3.Angle is unsigned, so the side is chosen by x. For example, a boss
                    // offset of (-1, 0, 1) gives 45 degrees, and because the boss is on the left,
                    // a yaw of -45 turns the forward axis toward (-0.71, 0, 0.71). A new turn
                    // toward the current bearing starts every frame.
                    angle = Vector3.Angle((trans.position - transform.position), new Vector3(0, 0, 1.0f));
                    if (trans.position.x <= transform.position.x)
                    {
                        transform.DORotate(new Vector3(0, -angle, 0), rotateSpeed);
                    }
                    else
                    {
                        transform.DORotate(new Vector3(0, angle, 0), rotateSpeed);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 被击中
    /// </summary>
    public void beAttacked(Vector3 pos)
    {
        transform.tag = "Untagged";

        MusicManager.Instance.PlayMusicEff("missile");
        Ani.AnimationState.SetAnimation(0, "animation", true);
        beHitDir = (transform.position - pos).normalized;
        // Facing beHitDir means the missile first heads straight away from whatever hit it, before
        // steering in Update takes over.
        transform.LookAt(transform.position + beHitDir);
        if(!Common.isDemonBossDeath)
        {
            GameObject boss = GameObject.Find("DemonBoss");
            if (boss != null)
            {
                angle = Vector3.Angle((boss.transform.position - transform.position), new Vector3(0, 0, 1.0f));
            }
        }
        isAttack = true;
        #region 导弹缩放动画
        Sequence mySequence = DOTween.Sequence();        
        // Pulse: the missile grows to 0.75 in 0.3 seconds, holds for 0.5 seconds because the
        // second tween targets the same scale, then returns to scaleNum 0.5 in 0.5 seconds, 1.3
        // seconds in total.
        Tween tweenScaleFirst = transform.DOScale(Vector3.one *0.75f, 0.3f);
        Tween tweenScaleSecond = transform.DOScale(Vector3.one * 0.75f, 0.5f);
        Tween tweenScaleEnd = transform.DOScale(Vector3.one * scaleNum, 0.5f);
        mySequence.Append(tweenScaleFirst);
        mySequence.Append(tweenScaleSecond);
        mySequence.Append(tweenScaleEnd);
        mySequence.Play();
        #endregion
    }

    /// <summary>
    /// 碰撞检测   触碰到boss和墙时销毁
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        // This depends on the boss having renamed its transform to "DemonBoss" in its Start.
        if (other.name == "DemonBoss")
        {
            if (isCollider)
            {
                return;
            }
            isCollider = true;
            Ani.gameObject.SetActive(false);
            particleBoom.gameObject.SetActive(true);
            particleBoom.Play();
            MusicManager.Instance.PlayMusicEff("boom");
            //触碰到BOSS
            DemonBoss demonBoss = other.transform.GetComponent<DemonBoss>();
            if (demonBoss != null)
            {
                demonBoss.beAttacked(transform.position,1);
                // The 1 second delay lets the particle burst play; the destroy is scheduled only
                // when a DemonBoss component is found.
                Destroy(gameObject, 1.0f);

            }
        }
        if (other.transform.tag == "Wall")
        {
            if (isCollider)
            {
                return;
            }
            isCollider = true;
            Ani.gameObject.SetActive(false);
            particleBoom.gameObject.SetActive(true);
            particleBoom.Play();
            MusicManager.Instance.PlayMusicEff("boom");
            Destroy(gameObject, 1.0f);

            // Only the Role layer is queried, so a wall impact hurts SantaClaus and the elk within
            // 2 units but no monsters.
            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2.0f, 1 << LayerMask.NameToLayer("Role"));
            float dis = 0;
            for (int i = 0; i < hitColliders.Length; i++)
            {
                dis = (hitColliders[i].transform.position - transform.position).magnitude;
                if (dis <= 2.0f)
                {
                    if (hitColliders[i].transform.name == "SantaClaus")
                    {
                        hitColliders[i].transform.GetComponent<SantaClausControl>().beAttacked();
                    }
                    if (hitColliders[i].transform.name == "elk")
                    {
                        hitColliders[i].transform.GetComponent<elkControl>().beAttacked();
                    }
                }
            }
        }
    }
}
