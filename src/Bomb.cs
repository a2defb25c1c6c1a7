/*
 * A pushable bomb that waits at its spawn point until a role's trigger or an attack shoves it, and
 * the first attack also arms it. Once armed, it counts down 3.5 seconds and then deals 1 damage to
 * every monster or role with a listed name inside detectionRange. It plays its burst, hides itself
 * 0.4 seconds later, and reappears at initPos 3 seconds after that, unless targetMonster is null.
 * Update handles movement and the countdown, MoveDelay decides whether movement continues, and the
 * trigger callbacks set direction and speed.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class Bomb : MonsterBase
{
    /// <summary>
    /// Only CreateBomb reads this: while it is non-null the bomb respawns after each explosion, and
    /// once it is null the bomb destroys itself instead.
    /// </summary>
    public GameObject targetMonster;
    public bool isHaveTarget;
    private bool isDisappear;
    private bool isBlink;
    private float detonateTime = 3.5f;  //引爆时间
    /// <summary>
    /// Counts seconds since beAttacked armed the bomb, so with detonateTime 3.5 the blast comes 3.5
    /// seconds after the first hit.
    /// </summary>
    private float boomTime;
    private Vector3 Movedir;
    private bool isMove;
    public ParticleSystem particleBoom;
    private GameObject rangeObj;
    public SkeletonDataAsset BlinkAniSke;                   //闪烁阶段炸弹动画
    public SkeletonDataAsset BombAniSke;                    //炮弹动画
    private Transform BombAni;
    private float moveTime;

    // Use this for initialization
    void Start()
    {
        // initPos is recorded here and not in Init, so every respawn returns the bomb to its first
        // spawn point.
        initPos = transform.position;
        Init();
    }

    #region private method
    private void Init()
    {
        rangeObj = transform.Find("range").gameObject;
        rangeObj.SetActive(false);
        BombAni = transform.Find("bombAni").transform;
        skeletonAni = BombAni.GetComponent<SkeletonAnimation>();

        monsterName = "Bomb";
        transform.name = monsterName;
        healthPoint = -1;        
        detectionRange = 2;
        isDisappear = false;
        boomTime = 0;
        isBlink = false;
        Movedir = Vector3.zero;
        // Resetting speed to 0.5 undoes the 1.5x boosts that earlier pushes and hits applied
        // before a respawn.
        speed = 0.5f;
    }

    #endregion

    // Update is called once per frame
    void Update()
    {
        // MoveDelay runs first so that isMove for this frame already reflects the 1.5 second push
        // window.
        MoveDelay();
        if (isMove)
        {
            transform.Translate(Movedir * Time.deltaTime * speed, Space.World);
            // Forcing y to 0.5 every frame keeps the bomb at a fixed height, so the y component
            // stored in Movedir never lifts it.
            transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
        }

        if (isBlink)
        {
            boomTime += Time.deltaTime;
            if (boomTime >= detonateTime)
            {
                // After the blast, boomTime stays past detonateTime during the 0.4 seconds before
                // DisappearBomb, and this return stops damage from being dealt again on those
                // frames.
                if (isDisappear)
                {
                    return;
                }
                // OverlapSphere matches any collider touching the sphere, while the loop below
                // also requires the target's pivot to be within detectionRange (2), so a large
                // collider whose centre lies farther away is skipped.
                Collider[] hitColliders = Physics.OverlapSphere(transform.position, detectionRange, 1 << LayerMask.NameToLayer("Monster") | 1 << LayerMask.NameToLayer("Role"));
                float dis = 0;
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    dis = (hitColliders[i].transform.position - transform.position).magnitude;
                    if (dis <= detectionRange)
                    {
                        Vector3 pos = transform.position;
                        // Targets are picked by transform.name, which each monster sets in its own
                        // Start; each one takes 1 damage with the bomb's position as the hit
                        // source, and objects with other names, such as "Lemming", are ignored.
                        if (hitColliders[i].transform.name == "Demon")
                        {
                            hitColliders[i].transform.GetComponent<Demon>().beAttacked(pos, 1);
                        }
                        if (hitColliders[i].transform.name == "BigDemon")
                        {
                            hitColliders[i].transform.GetComponent<BigDemon>().beAttacked(pos, 1);
                        }
                        if (hitColliders[i].transform.name == "DemonBoss")
                        {
                            hitColliders[i].transform.GetComponent<DemonBoss>().beAttacked(pos, 1);
                        }
                        if (hitColliders[i].transform.name == "Dwarf")
                        {
                            hitColliders[i].transform.GetComponent<Dwarf>().beAttacked(pos, 1);
                        }
                        if (hitColliders[i].transform.name == "Snowman")
                        {
                            hitColliders[i].transform.GetComponent<Snowman>().beAttacked(pos, 1);
                        }
                        if (hitColliders[i].transform.name == "SnowmanBoss")
                        {
                            hitColliders[i].transform.GetComponent<SnowmanBoss>().beAttacked(pos, 1);
                        }
                        if (hitColliders[i].transform.name == "WhiteBear")
                        {
                            hitColliders[i].transform.GetComponent<WhiteBear>().beAttacked(pos, 1);
                        }
                        if (hitColliders[i].transform.name == "WhiteBearBoss")
                        {
                            hitColliders[i].transform.GetComponent<WhiteBearBoss>().beAttacked(pos, 1);
                        }
                        //人员死亡处理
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
                particleBoom.Play();
                if (!isDisappear)
                {
                    isDisappear = true;
                    // DisappearBomb then schedules CreateBomb, giving 0.4 seconds of visible
                    // explosion and 3 seconds of absence before the respawn.
                    Invoke("DisappearBomb", 0.4f);
                }  
            }
        }
    }

    /// <summary>
    /// 范围提示动画  再次引爆动画
    /// </summary>
    private void ChangeBoomAni()
    {
        skeletonAni.skeletonDataAsset = BlinkAniSke;
        skeletonAni.Initialize(true);
        skeletonAni.AnimationState.SetAnimation(0, "animation", true);
        BombAni.localScale = new Vector3(0.7f, 0.7f, 0.7f);
    }

    /// <summary>
    /// 当炸弹被攻击后的状态
    /// pos：攻击方的位置
    /// </summary>
    public void beAttacked(Vector3 pos)
    {
        // Only the first hit arms the bomb and starts its looping animation and range marker;
        // later hits only push it again.
        if (!isBlink)
        {
            isBlink = true;
            skeletonAni.AnimationState.SetAnimation(0, "animation", true);
            rangeObj.SetActive(true);
            SkeletonAnimation skeletone = rangeObj.transform.GetComponent<SkeletonAnimation>();
            skeletone.AnimationState.SetAnimation(0, "again", true);
        }
        // Each hit multiplies speed, so a freshly reset bomb hit twice goes from 0.5 to 0.75 to
        // 1.125.
        speed = speed * 1.5f;
        // The push points away from the attacker on the ground plane; the 0.5 in y is cancelled by
        // the height clamp in Update.
        Vector3 dir = (transform.position - pos).normalized;
        Movedir = new Vector3(dir.x, 0.5f, dir.z);
        isMove = true;
    }

    /// <summary>
    /// 炸弹消失
    /// </summary>
    private void DisappearBomb()
    {
        particleBoom.Stop();
        gameObject.SetActive(false);
        Invoke("CreateBomb", 3);
    }

    /// <summary>
    /// 重新生成炸弹
    /// </summary>
    private void CreateBomb()
    {
        if (targetMonster == null)
        {
            Destroy(gameObject);
            return;
        }
        // Init clears the armed state, countdown, direction and speed before the bomb is shown
        // again.
        transform.position = initPos;
        Init();
        gameObject.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        //是否碰到人物   移动
        if (other.tag == "SantaClaus" || other.tag == "elk")
        {
            // A role touching the bomb pushes it away from itself at 1.5 times the current speed;
            // resetting moveTime gives the push 1.5 seconds before MoveDelay can stop it.
            speed = speed * 1.5f;
            Vector3 dir = (transform.position - other.transform.position).normalized;
            Movedir = new Vector3(dir.x, transform.position.y, dir.z);
            isMove = true;
            moveTime = 0;
        }

        //碰到墙停下来
        if (other.transform.tag == "Wall")
        {
            // Clearing Movedir leaves isMove set but makes the translation zero, so a wall halts
            // the bomb without ending the push window; OnTriggerStay repeats this while the
            // overlap lasts.
            Movedir = Vector3.zero;
        }
    }

    private void MoveDelay()
    {
        moveTime += Time.deltaTime;
        // Once 1.5 seconds have accumulated, an unarmed bomb stops and an armed bomb keeps moving
        // until it explodes; moveTime keeps growing until the next role push resets it.
        if (moveTime >= 1.5f)
        {
            if (isBlink)
            {
                isMove = true;
            }
            else
            {
                isMove = false;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.transform.tag == "Wall")
        {
            Movedir = Vector3.zero;
        }
    }
    private void OnTriggerExit(Collider other)
    {
    }
}
