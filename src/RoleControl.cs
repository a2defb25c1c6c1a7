/*
 * Drives a two-character pivot game in which one of SantaClaus and elk is the mover that swings
 * around the other. Each TouchScreen event tries to hand the pivot over. A tap is accepted only if
 * a downward box cast under the mover's tread hits Ground or a prop; then the arm may lengthen,
 * DetectAttacks swaps roles through Move and hits nearby targets, and DetectProps anchors the new
 * pivot to any prop under it. Update keeps the Spine animation objects on the role objects' x/z,
 * redraws the connecting line, sets facing and accumulates play timers. Touch, sleep and wake
 * arrive through EventMgr registrations made in Start and removed in OnDestroy, while attack
 * scaling, invincibility and gigantism run on DOTween callbacks and coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RoleControl : MonoBehaviour
{
    public static RoleControl _instance;
    
    
    /// <summary>
    /// Gate for TouchScreen: cleared by StopAct and by landing on an Observe prop, and set again
    /// when an attack animation ends while awake or when run wakes the roles.
    /// </summary>
    public bool isCanClick = true;
    /// <summary>
    /// Assigned in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static RoleControl Instance;
    /// <summary>
    /// Radius of the OverlapSphere in DetectAttacks, and also the largest distance from the mover
    /// at which a collected target is hit.
    /// </summary>
    private float AttackRange = 2.52f;
    public bool isPause;
    public Transform scForbidTra;
    public Transform elkForbidTra;
    /// <summary>
    /// Start point for CurLevelDis; Awake sets it to the first pivot's animation position.
    /// </summary>
    public Vector3 initPos = Vector3.zero;
    /// <summary>
    /// Cleared when the new pivot lands on a prop whose parent has a Bridge, and set again when it
    /// lands off any prop.
    /// </summary>
    public bool isRotate = true;


    /// <summary>
    /// The prop under the pivot as last found by DetectProps; it is not cleared when the pivot
    /// steps back onto ground.
    /// </summary>
    public GameObject propObj;

    
    public bool isNeedRotate = true;
    private Vector3 initScale = Vector3.one;
    
    public GameObject SantaClaus;

    public GameObject SantaClausAni;
    public Spine.Unity.SkeletonAnimation SantaClausSkeleton;

    public GameObject elk;
    
    public GameObject elkAni;
    
    public Spine.Unity.SkeletonAnimation ElkSkeleton;

    public GameObject elkTread;
    public GameObject SantaClausTread;

    /// <summary>
    /// moverRole and standRole are the animation objects of the swinging role and the pivot;
    /// RoleToward reassigns them every frame from mover, so they lag a Move call until the next
    /// Update.
    /// </summary>
    public GameObject moverRole;
    public GameObject standRole;

    public Spine.Unity.SkeletonDataAsset santaClausMovedAni;
    public Spine.Unity.SkeletonDataAsset santaClausStandAni;
    public Spine.Unity.SkeletonDataAsset elkMoveAni;
    public Spine.Unity.SkeletonDataAsset elkStandAni;
    
    /// <summary>
    /// Marker placed at the pivot's x/z; when DetectProps parents it to a prop, Update copies its
    /// x/z onto the pivot so the pivot rides the prop.
    /// </summary>
    public GameObject standObj;
    private bool isStandProp;

    /// <summary>
    /// While true, accepted taps cost no energy; set by setInvincible and Gigantism and cleared by
    /// their coroutines.
    /// </summary>
    public bool isInvincible;
    
    private void Awake()
    {
        
        Debug.Log("Instance - this");
        Instance = this;
        
        // These initial roles match Start setting mover to ELK: the elk swings and Santa is the
        // pivot.
        moverRole = elkAni;
        standRole = SantaClausAni;
        initPos = standRole.transform.position;
        // Arm vector and length from elk to Santa at load; curDis starts equal, and TouchScreen
        // later scales it from initDis.
        initDir = SantaClaus.transform.position - elk.transform.position;
        initDis = initDir.magnitude;
        curDis = initDis;
        initScale = this.SantaClaus.transform.localScale;
        // frameUI must exist in the scene; beHitFrame, exhaustion and run find their overlay
        // children under it.
        frameIma = GameObject.Find("frameUI").transform;

        // Restores the level and total timers from the saved player data, so Update continues
        // counting from them.
        Common.playTime = PlayerManager._PlayerData.playLevelTime;
        Common.totalTime = PlayerManager._PlayerData.playTime;
        Debug.Log("totalTime --- "+Common.totalTime);
    }

    private void TouchScreen()
    {
         // Fireworks and the click effect fire on every touch, before and regardless of
         // isCanClick.
         if (Common.isGamePass)
         {
             EventMgr.Instance.EmitEvent(EventTypeID.PlayFireworks);
         }

         ClickParticleFun();
        if (isCanClick)
        {
            // Sets isCanStand by probing under the current mover's tread, before any role swap.
            DetectStand();
            Debug.Log("TouchScreen !!!");
            if (isCanStand)
            {
                // Update sets isCanChangeLen once the arm has swept more than 90 degrees past
                // lastPos, so the arm grows at most once per such sweep. With initDis 2, index 0
                // to 1 gives curDis 2.14, 1 to 2 gives 2.28, and 2 to 3 gives 2.42; after that the
                // index stays at 3 and curDis stops changing.
                if(isCanChangeLen)
                {
                    if(changeLengthIndex <= 2)
                    {
                        changeLengthIndex += 1;
                        curDis = initDis * (1 + changeLengthIndex*0.07f);
                    }

                    // From the third step on, the flag is left true, so every later accepted tap
                    // replays the current mover's far-run particle and stops the other one.
                    if (changeLengthIndex >= 3)
                    {
                        Debug.Log("mover ----------------- "+mover);
                        if (mover == Mover.ELK)
                        {
                            PlayParticle((int)ParticleType.ELK_RUN_FAR);
                            StopParticle((int)ParticleType.SC_RUN_FAR);
                        }
                        else
                        {
                            PlayParticle((int)ParticleType.SC_RUN_FAR);
                            StopParticle((int)ParticleType.ELK_RUN_FAR);
                        }

                        isCanChangeLen = true;
                    }
                    else
                    {
                        // Below three steps the flag is cleared and waits for Update to re-arm it
                        // after the next wide sweep.
                        isCanChangeLen = false;
                    }
                }
               
                
                // Stored as pivot minus mover before the swap. After the swap, Update computes
                // mover minus pivot, which is the same vector at first, so the angle starts near 0
                // and rises as the new mover swings.
                lastPos = standRole.transform.position - moverRole.transform.position;

                // Order matters here. DetectAttacks swaps the roles through Move and sets
                // isAttack and isMove, and DetectProps reads those flags to choose which tread to
                // test.
                DetectAttacks();
                DetectProps();

                // Energy is spent only on accepted taps, after the swap and prop handling.
                if (!isInvincible)
                {
                    EventMgr.Instance.EmitEvent(EventTypeID.CostEnergy);
                }
                
            }
            else
            { 
                // Rejected tap: the current mover's forbid sprite appears and fades to transparent
                // over one second, and no swap happens.
                if (mover == Mover.ELK)
                {
                    elkForbidTra.gameObject.SetActive(true);
                    SpriteRenderer sprRen = elkForbidTra.GetComponent<SpriteRenderer>();
                    sprRen.DOFade(0, 1f)
                        .SetEase(Ease.InCirc).OnComplete(() =>
                        {
                            // After hiding, alpha is tweened back to 1 so the sprite is opaque the
                            // next time it is shown.
                            elkForbidTra.gameObject.SetActive(false);
                            sprRen.DOFade(1, 0.1f);
                        }); 
                }
                else 
                {
                    scForbidTra.gameObject.SetActive(true);
                    SpriteRenderer sprRen = scForbidTra.GetComponent<SpriteRenderer>();
                    sprRen.DOFade(0, 1f)
                        .SetEase(Ease.InCirc).OnComplete(() =>
                        {
                            scForbidTra.gameObject.SetActive(false);
                            sprRen.DOFade(1, 0.1f);
                        }); 
                }
            }
            
        }
    }

    private void OnDestroy()
    {
        
        // Mirrors the three registrations in Start, then saves play time through Common.
        EventMgr.Instance.UnRegisterEvent(EventTypeID.TouchScreen, new CallBack(TouchScreen));
        EventMgr.Instance.UnRegisterEvent(EventTypeID.DoSleep, new CallBack(DoSleep));
        EventMgr.Instance.UnRegisterEvent(EventTypeID.DoWakeUp, new CallBack(DoWakeUp));
        Common.SavePlayTime();
        Debug.Log("OnDestroy --- ");
    }

    private void OnApplicationFocus(bool focus)
    {
        // Total time is truncated to whole seconds before saving, so 12.9 becomes 12; this runs
        // both when focus is gained and when it is lost.
        PlayerManager._PlayerData.playTime = (int) Common.totalTime;
        PlayerManager.SavePlayer();
        Debug.Log("focus -- "+focus);
    }

    private void OnApplicationPause(bool pause)
    {
        // Same save as OnApplicationFocus, on pause and on resume alike.
        PlayerManager._PlayerData.playTime = (int) Common.totalTime;
        PlayerManager.SavePlayer();
        Debug.Log("pause -- "+pause);
    }

    private void Start()
    {
        // Initial swing speed; speedRecover later sets 200, not this value.
        rotateSpeed = 180;
        rotateDir = 1;

        line.widthMultiplier = .15f;
        // The elk swings first, matching the roles Awake gave moverRole and standRole.
        mover = Mover.ELK;
        isCanStand = true;
        Common.isStartTotalTime = true;
        // Terrain is the footprint parent CreateFootprint uses when standObj's parent is named
        // Role.
        TreeainObj = GameObject.Find("Terrain").gameObject;
        // Each registration has a matching UnRegisterEvent in OnDestroy.
        EventMgr.Instance.RegisterEvent(EventTypeID.TouchScreen, new CallBack(TouchScreen));
        EventMgr.Instance.RegisterEvent(EventTypeID.DoSleep, new CallBack(DoSleep));
        EventMgr.Instance.RegisterEvent(EventTypeID.DoWakeUp, new CallBack(DoWakeUp));
    }

    public int GetCurLife()
    {
        // Lives are the saved player lives plus the level's own count; run refuses to wake the
        // roles when this is 0 or less.
        return Common.GetPlayerLive() + Common.levelLife;
    }

    public int CurLevelDis()
    {
        // Returns the percentage of the straight-line distance from initPos to the object named
        // FinishingLine, truncated to int: totalDis 50 and curProgress 20 give 40. Both values are
        // plain magnitudes, so the result is not clamped and movement in any direction away from
        // initPos raises it.
        var endLine = GameObject.Find("FinishingLine").transform;
        float totalDis = (endLine.position - initPos).magnitude;
        float curProgress = (standRole.transform.position - initPos).magnitude;
        return (int) ((curProgress / totalDis)*100);
    }

    private void Update()
    {
        // Nothing runs, timers included, once either role object has been destroyed.
        if (this.SantaClaus == null)
        {
            return;
        }

        if (this.elk == null)
        {
            return;
        }

        // Level time always accumulates; total time accumulates only after Start sets
        // isStartTotalTime.
        Common.playTime += Time.deltaTime;

        if (Common.isStartTotalTime)
        {
            Common.totalTime += Time.deltaTime;
        }

        // When the pivot rides a prop, its x/z follows standObj, which is parented to the prop;
        // mover ELK means Santa is the pivot.
        if (isStandProp)
        {
            if (mover == Mover.ELK)
            {
                SantaClaus.transform.position = new Vector3(standObj.transform.position.x,
                    SantaClaus.transform.position.y, standObj.transform.position.z);
            }
            else
            {
                elk.transform.position = new Vector3(standObj.transform.position.x,
                    elk.transform.position.y, standObj.transform.position.z);
            }
        }
        
        // Animation objects follow the role objects on x and z but keep their own height.
        SantaClausAni.transform.position = new Vector3(SantaClaus.transform.position.x, SantaClausAni.transform.position.y, SantaClaus.transform.position.z);
        elkAni.transform.position = new Vector3(elk.transform.position.x, elkAni.transform.position.y, elk.transform.position.z);

        // RoleToward refreshes moverRole and standRole here, so the arm check below uses the
        // post-swap roles.
        OnDrawLine();
        RoleToward();
        Vector3 curPos = moverRole.transform.position - standRole.transform.position;

        // Angle between the current arm and lastPos on the ground plane; past 90 degrees, the next
        // accepted tap may lengthen the arm.
        float angle = Vector2.Angle(new Vector2(curPos.x,curPos.z),new Vector2(lastPos.x,lastPos.z));
        if (angle>90)
        {
            isCanChangeLen = true;
        }
    }

    private void Move()
    {
        // Flips mover, then spawns the footprint for the new mover. The old mover calls
        // frontChange and the new one calls toFrontRun. The swing direction reverses unless the
        // new mover's isExitCollider is set or changeRotateDir has already flipped it since the
        // last handover.
        if (mover == Mover.SANTACLAUS)
        {
            mover = Mover.ELK;
            CreateFootprint();
            SantaClaus.transform.GetComponent<SantaClausControl>().frontChange();
            
            // Returning here skips the isChangeRotate reset and the handover sound.
            if (this.elk == null)
            {
                return;
            }
            elkControl elkCtr = this.elk.transform.GetComponent<elkControl>();
            elkCtr.toFrontRun();
            if (!elkCtr.isExitCollider)
            {
                if (!isChangeRotate)
                {
                    rotateDir *= -1;
                    Debug.Log("--------------- Move  changeRotateDir ----------------- ");
                }
            }
            PlayParticle(5);

        }
        else
        {
            mover = Mover.SANTACLAUS;
            CreateFootprint();
            if (this.SantaClaus == null)
            {
                return;
            }
            SantaClausControl SCCtr = this.SantaClaus.transform.GetComponent<SantaClausControl>();
            SCCtr.toFrontRun();
            this.elk.transform.GetComponent<elkControl>().frontChange();
            if (!SCCtr.isExitCollider)
            {
                if (!isChangeRotate)
                {
                    rotateDir *= -1;
                    Debug.Log("--------------- Move  changeRotateDir ----------------- ");
                }
            }
            PlayParticle(4);
        }

        // Re-arms changeRotateDir for the next handover.
        isChangeRotate = false;
        MusicManager.Instance.PlayMusicEff("handover");
    }

    private void RoleToward()
    {
        // The swap made by Move reaches the animation objects here, on the next frame.
        if (mover == Mover.ELK)
        {
            moverRole = elkAni;
            standRole = SantaClausAni;
        }
        else if (mover == Mover.SANTACLAUS)
        {
            moverRole = SantaClausAni;
            standRole = elkAni;
        }

        Vector2 vectorBegin = new Vector2(1, 0);//转身向前矢量
        Vector3 moverVect3 = moverRole.transform.localPosition - standRole.transform.localPosition;//初始方向
        Vector3 nowSca = moverRole.transform.localScale;//移除者转身前大小
        Vector2 moverVect2 = new Vector2(moverVect3.x, moverVect3.z);//初始方向
        // Angle in degrees, from 0 to 180, between +x and the pivot-to-mover direction on the x/z
        // plane; moverVect2.y holds the z offset.
        float moverAngle = Vector2.Angle(moverVect2, vectorBegin);//应变量：移除者转身与前方矢量夹角

        // While an attack is running, this method sets no scale, so it does not fight AttackAni's
        // scale tweens.
        if (isAttack)
        {
            return;
        }

        // The x sign is rebuilt from the y scale, so only facing changes. With rotateDir 1, a
        // mover straight below the pivot (z < 0, angle 90) gets x = +y, and one straight above
        // gets x = -y. On the negative-z side under 45 degrees and the positive-z side over 135
        // degrees, neither test passes and the previous facing is kept.
        if (rotateDir == 1)
        {
            if (moverVect2.y < 0 && moverAngle >= 45)
            {
                moverRole.transform.localScale = new Vector3(1f*nowSca.y, nowSca.y, nowSca.z);
            }

            if (moverVect2.y > 0 && moverAngle <= 135)
            {
                moverRole.transform.localScale = new Vector3(-1f*nowSca.y, nowSca.y, nowSca.z);
            }
        }
        
        else if (rotateDir == -1)
        {
            if (moverVect2.y > 0 && moverAngle >= 45)
            {
                moverRole.transform.localScale = new Vector3(1f*nowSca.y, nowSca.y, nowSca.z);
            }

            if (moverVect2.y < 0 && moverAngle <= 135)
            {
                moverRole.transform.localScale = new Vector3(-1f*nowSca.y, nowSca.y, nowSca.z);
            }
        }
    }

    private void ClickParticleFun()
    {
        // Casts a ray from the mouse position, up to 2000 units, against all layers. A hit spawns
        // the tap effect at that x/z, at height 0.5 and under Terrain, and destroys it after one
        // second; a miss spawns nothing.
        Ray _ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(_ray, out RaycastHit _hit, 2000.0f))
        {
            GameObject terrain = GameObject.Find("Terrain");
            GameObject clickParticle = GameObject.Instantiate(Resources.Load<GameObject>("particle/dianjian"));
            clickParticle.transform.parent = terrain.transform;
            clickParticle.transform.position = new Vector3(_hit.point.x,0.5f,_hit.point.z);
            clickParticle.transform.GetChild(0).transform.GetComponent<ParticleSystem>().Play();
            GameObject.Destroy(clickParticle,1f);
        }
    }

    private void DetectStand()
    {
        if (mover == Mover.ELK)
        {
            treadObj = this.elkTread.gameObject;
        }
        else
        {
            treadObj = this.SantaClausTread.gameObject;
        }
        // The box starts 5 units above the tread collider's centre and is cast 10 units down, so
        // it reaches surfaces up to 5 units below that centre. Its half extents are the tread's
        // scale divided by 6, and 1025 is the layer mask.
        Vector3 startPos = treadObj.transform.GetComponent<Collider>().bounds.center + new Vector3(0, 5f, 0);

        bool isHit = Physics.BoxCast(startPos, treadObj.transform.localScale / 6, new Vector3(0, -1f, 0), out m_Hit,
            treadObj.transform.rotation, 10f, 1025);
        if (isHit)
        {
            // Only the first hit counts: the Ground or prop tag allows the tap, while anything
            // else, or no hit, rejects it.
            if (m_Hit.transform.tag == "Ground" || m_Hit.transform.tag == "prop")
            {
                isCanStand = true;
            }
            else
            {
                isCanStand = false;
            }
        }
        else
        {
            isCanStand = false;
        }
    }

    /// <summary>
    /// Move runs before the loop, so mover already names the next swinger. moverRole and standRole
    /// still hold the pre-swap objects until RoleToward runs in Update. A target counts only when
    /// it is within AttackRange of both the pivot (the sphere centre) and the mover.
    /// </summary>
    private void DetectAttacks()
    {
        Collider[] hitCollider = Physics.OverlapSphere(standRole.transform.position,
            AttackRange, 1<<LayerMask.NameToLayer("Monster") |1 << LayerMask.NameToLayer("Bomb"));
        // Reset for this tap; it ends true if any target was in range, and DetectProps and
        // RoleToward read it.
        isAttack = false;
        float curDis = 0;
        Move();
        for (int i = 0; i < hitCollider.Length; i++)
        {
           
            // The scan stops at the first Untagged collider, so colliders after it in the array
            // are not handled on this tap.
            if (hitCollider[i].transform.tag == "Untagged")
            {
                break;
            }
            curDis = (hitCollider[i].transform.position - moverRole.transform.position).magnitude;

            if ((curDis <= this.AttackRange))
            {
                // Each target in range halts input and the swing and restarts the attack
                // animation; isAttack is set after AttackAni because AttackAni clears it.
                StopAct();
                AttackAni();
                isAttack = true;

                MusicManager.Instance.PlayMusicEff("attack");
                Vector3 RolePos =  moverRole.transform.position;
                // Targets are dispatched by GameObject name, and an unlisted name still triggers
                // the attack animation with no reaction. Bomb, Missile, arms and snowball receive
                // only the position, starBall drops stars and is pushed from the mover, the house
                // and trees take no arguments, and the creatures also receive the player's
                // attackIndex.
                if (hitCollider[i].transform.name == "Demon")
                {
                    hitCollider[i].transform.GetComponent<Demon>().beAttacked(RolePos,PlayerManager._PlayerData.attackIndex);
                }

                if (hitCollider[i].transform.name == "BigDemon")
                {
                    hitCollider[i].transform.GetComponent<BigDemon>().beAttacked(RolePos,PlayerManager._PlayerData.attackIndex);
                }

                if (hitCollider[i].transform.name == "DemonBoss")
                {
                    hitCollider[i].transform.GetComponent<DemonBoss>().beAttacked(RolePos,PlayerManager._PlayerData.attackIndex);
                }

                if (hitCollider[i].transform.name == "Dwarf")
                {
                    hitCollider[i].transform.GetComponent<Dwarf>().beAttacked(RolePos,PlayerManager._PlayerData.attackIndex);
                }

                if (hitCollider[i].transform.name == "Snowman")
                {
                    hitCollider[i].transform.GetComponent<Snowman>().beAttacked(RolePos,PlayerManager._PlayerData.attackIndex);
                }

                if (hitCollider[i].transform.name == "SnowmanBoss")
                {
                    hitCollider[i].transform.GetComponent<SnowmanBoss>().beAttacked(RolePos,PlayerManager._PlayerData.attackIndex);
                }
                
                if (hitCollider[i].transform.name == "WhiteBear")
                {
                    hitCollider[i].transform.GetComponent<WhiteBear>().beAttacked(RolePos,PlayerManager._PlayerData.attackIndex);
                }
                
                if (hitCollider[i].transform.name == "WhiteBearBoss")
                {
                    hitCollider[i].transform.GetComponent<WhiteBearBoss>().beAttacked(RolePos,PlayerManager._PlayerData.attackIndex);
                }
                
                if (hitCollider[i].transform.name == "Bomb")
                {
                    hitCollider[i].transform.GetComponent<Bomb>().beAttacked(RolePos);
                }
                if (hitCollider[i].transform.name == "Missile")
                {
                    hitCollider[i].transform.GetComponent<Missile>().beAttacked(RolePos);
                }
                
                if (hitCollider[i].transform.name == "arms")
                {
                    hitCollider[i].transform.GetComponent<arms>().beAttacked(RolePos);
                }

                if (hitCollider[i].transform.name == "snowball")
                {
                    hitCollider[i].transform.GetComponent<snowball>().beAttacked(RolePos);
                }

                if (hitCollider[i].transform.name == "starBall")
                {
                    hitCollider[i].transform.GetComponent<starBall>().FallingStars();
                    hitCollider[i].transform.GetComponent<starBall>().beHit(moverRole.transform.position);
                }

                if (hitCollider[i].transform.name == "ChristmasHouse")
                {
                    hitCollider[i].transform.GetComponent<ChristmasHouse>().beAttacked();
                }

                if (hitCollider[i].transform.name == "Seal")
                {
                    hitCollider[i].transform.GetComponent<Seal>().beAttacked(RolePos, PlayerManager._PlayerData.attackIndex);
                }

                if (hitCollider[i].transform.name == "ChristmasTreeAni")
                {
                    hitCollider[i].transform.GetComponent<ChristmasTree>().beAttacked();
                }

                if (hitCollider[i].transform.name == "treeAni")
                {
                    hitCollider[i].transform.GetComponent<PineTree>().beAttacked();
                }
            }
        }

        // Set only when nothing was hit; DetectProps reads and then clears it.
        if(!isAttack)
         {
             isMove = true;
         }
    }

    public void DetectProps()
    {
        // On the TouchScreen path, isMove is true exactly when isAttack is false, because
        // DetectAttacks sets it only then and this method clears it after use. In each reachable
        // branch, the chosen tread belongs to the role that just became the pivot: mover ELK picks
        // SantaClausTread.
        if (isAttack)
        {
            if (mover == Mover.SANTACLAUS)
            {
                if (isMove)
                {
                    treadObj = this.SantaClausTread.gameObject;
                }
                else
                {
                    treadObj = this.elkTread.gameObject;
                }
            }
            else
            {
                if (isMove)
                {
                    treadObj = this.elkTread.gameObject;
                }
                else
                {
                    treadObj = this.SantaClausTread.gameObject;
                }
            }
            
        }
        else
        {
            if (mover == Mover.ELK)
            {
                if (isMove)
                {
                    treadObj = this.SantaClausTread.gameObject;
                }
                else
                {
                    treadObj = this.elkTread.gameObject;
                }
            }
            else
            {
                if (isMove)
                {
                    treadObj = this.elkTread.gameObject;
                }
                else
                {
                    treadObj = this.SantaClausTread.gameObject;
                }
            }
        }

        Vector3 startPos = treadObj.transform.GetComponent<Collider>().bounds.center + new Vector3(0, 5f, 0);
        isMove = false;
        RaycastHit preHit = m_Hit;
        // Uses a wider box than DetectStand (scale / 5 instead of / 6) with the same start,
        // direction, length and mask; preHit decides every branch below.
        bool isHitProp = Physics.BoxCast(startPos, treadObj.transform.localScale / 5, new Vector3(0, -1f, 0), out preHit,
            treadObj.transform.rotation, 10f, 1025);

        // Star, TurnSpikeTrigger and IceBarrier props each handle the tap and return early,
        // leaving isStandProp and the stand flags as they were.
        if (preHit.transform.tag == "prop")
        {
            Star star = preHit.transform.GetComponent<Star>(); 
            if (star != null)
            {
                // For a star, every hit of a larger box (scale / 4) with no layer mask or distance
                // limit is scanned. A non-star prop becomes propObj, and any non-prop hit moves
                // standObj to the pivot at height 0 and back under this object.
                RaycastHit[] allStars = Physics.BoxCastAll(startPos, treadObj.transform.localScale / 4,
                    new Vector3(0, -1f, 0));
                for (int i = 0; i < allStars.Length; i++)
                {
                    if (allStars[i].transform.tag == "prop")
                    {
                        if (allStars[i].transform.GetComponent<Star>() == null)
                        {
                            propObj = allStars[i].transform.gameObject;
                        }
                    }
                    else
                    {
                        if (mover == Mover.SANTACLAUS)
                        {
                            standObj.transform.position = new Vector3(elk.transform.position.x, 0, elk.transform.position.z);
                        }
                        else
                        {
                            standObj.transform.position = new Vector3(SantaClaus.transform.position.x, 0, SantaClaus.transform.position.z);
                        }
                        standObj.transform.parent = this.transform;
                    }
                }
                return;
            }

            TurnSpikeTrigger turnTrigger = preHit.transform.GetComponent<TurnSpikeTrigger>();
            if (turnTrigger != null)
            {
                turnTrigger.move();
                return;
            }

            IceBarrier iceBarrier = preHit.transform.GetComponent<IceBarrier>();
            if (iceBarrier != null)
            {
                iceBarrier.beAttacked();
                return;
            }

            // Ordinary prop: standObj moves to the pivot's x/z, keeps its height and is parented
            // to the prop, and isStandProp makes Update keep the pivot on it from then on.
            propObj = preHit.transform.gameObject;
            if (mover == Mover.SANTACLAUS)
            {
                standObj.transform.position = new Vector3(elk.transform.position.x, standObj.transform.position.y, elk.transform.position.z);
            }
            else
            {
                standObj.transform.position = new Vector3(SantaClaus.transform.position.x, standObj.transform.position.y, SantaClaus.transform.position.z);
            }

            standObj.transform.parent = propObj.transform;
            Debug.Log(" ///////////////////// -------  standObj ");
            isStandProp = true;

            // Each reaction below checks for its own component, so one prop can trigger several of
            // them.
            giantBricks giantBricksCon = propObj.transform.GetComponent<giantBricks>();
            if (giantBricksCon != null)
            {
                giantBricksCon.setBeTrample();
            }

            WoodenPole woodenPoleCon = propObj.transform.GetComponent<WoodenPole>();
            if (woodenPoleCon != null)
            {
                woodenPoleCon.setRotate();
            }

            banana bananaCon = propObj.transform.GetComponent<banana>();
            if (bananaCon != null)
            {
                bananaCon.Slide();
            }
            
            AwardButton awardButton = propObj.transform.GetComponent<AwardButton>();
            if (awardButton != null)
            {
                awardButton.setBeTrample();
            }

            Leaf leafCon = propObj.transform.GetComponent<Leaf>();
            if (leafCon != null)
            {
                leafCon.ScaleAni();
                isStandLeaf = true;
                MusicManager.Instance.PlayMusicEff("onThe Leaves");
            }
            else
            {
                isStandLeaf = false;
            }

            floatingIce floatingIceCon = propObj.transform.GetComponent<floatingIce>();
            if (floatingIceCon != null)
            {
                floatingIceCon.ScaleAni();
                isStandIce = true;
            }
            else
            {
                isStandIce = false;
            }

            Sleigh sleighCon = propObj.transform.GetComponent<Sleigh>();
            if (sleighCon != null)
            {
                sleighCon.setBeTrample();
            }

            // An Observe prop blocks taps, and this method does not restore isCanClick.
            Observe observeCon = propObj.transform.GetComponent<Observe>();
            if (observeCon != null)
            {
                isCanClick = false;
                observeCon.Move();
            }

            // The Bridge component is looked up on the prop's parent, not on the prop itself.
            Bridge bridgeCon = propObj.transform.parent.transform.GetComponent<Bridge>();
            if (bridgeCon != null)
            {
                bridgeCon.is_stand = true;
                isStandBridge = true;
                isRotate = false;
            }
            else
            {
                isStandBridge = false;
            }
        }
        else
        {
            // Landing off a prop clears every stand flag, re-enables rotation and returns standObj
            // to this object at the pivot's x/z.
            isStandLeaf = false;
            isStandIce = false;
            isStandBridge = false;
            isRotate = true;
            isStandProp = false;

            standObj.transform.parent = this.transform;
            
            if (mover == Mover.SANTACLAUS)
            {
                standObj.transform.position = new Vector3(elk.transform.position.x, standObj.transform.position.y, elk.transform.position.z);
            }
            else
            {
                standObj.transform.position = new Vector3(SantaClaus.transform.position.x, standObj.transform.position.y, SantaClaus.transform.position.z);
            }
        }
    }

    private void AttackAni()
    {
        // mover has already been swapped, so the particle belongs to the role that swings next.
        if (mover == Mover.ELK)
        {
            particle[(int) ParticleType.ELK_ATTACK].Play();
        }
        else
        {
            particle[(int) ParticleType.SC_ATTACK].Play();
        }
        isAttack = false;

        // The current x scale carries the facing sign and is reused in both tweens; with x = -1,
        // the first target is (-1.5, 1.5, 1.5).
        float tempRotateDir = moverRole.transform.localScale.x;

        // Enlarges the old mover over 0.2 s, then tweens the pivot object to unit size with the
        // same sign over 0.2 s. After both, recoverScale resets both animation objects and
        // isAttack is cleared, which lets RoleToward set facing again.
        Tween bigTwn = moverRole.transform.DOScale(new Vector3(1.5f*tempRotateDir, 1.5f, 1.5f), .2f);
        Debug.Log("tempRotateDir 111111111111111111111111111111 "+tempRotateDir);
        bigTwn.SetEase(Ease.OutQuad)
            .OnComplete(() =>
            {
                standRole.transform.DOScale(new Vector3(1f*tempRotateDir, 1f, 1f), .2f)
                    .SetEase(Ease.InQuad)
                    .OnComplete(() =>
                    {
                        recoverScale();
                        isAttack = false;
                        // Input and speed come back only if the roles are awake; otherwise
                        // exhaustion keeps them stopped.
                        if (isSleep) {
                            exhaustion();
                        }
                        else {
                            speedRecover();
                            isCanClick = true;
                        } 
                    });  
            });
    }

    private void test()
    {
        // Same ending as the AttackAni tween chain, without the scaling.
        isAttack = false;
        if (isSleep)
        {
            exhaustion();
        }
        else
        {
            speedRecover();
            isCanClick = true;
        }
    }

    public void changeRotateDir(RoleId roleId)
    {
        // Allows one direction flip per handover; Move clears isChangeRotate and, finding it set,
        // skips its own flip.
        if (isChangeRotate)
        {
            return;
        }
        isChangeRotate = true;
        GameObject roleObj = SantaClaus;
        if (roleObj == null)
        {
            return;
        }
        if (roleId == RoleId.SANTACLAUS)
        {
            roleObj = SantaClaus;
        }
        else
        {
            roleObj = elk;
        }
        // The chosen role's facing is set at once from its y scale: negative x for rotateDir 1,
        // positive x for -1.
        rotateDir *= -1;
        Debug.Log("--------------- changeRotateDir ----------------- ");
        Vector3 nowSca1 = roleObj.transform.localScale;
        if (rotateDir == 1)
        {
            roleObj.transform.localScale = new Vector3(-1f*nowSca1.y, nowSca1.y,
                nowSca1.z);

        }
        else if (rotateDir == -1)
        {
            roleObj.transform.localScale = new Vector3(1f*nowSca1.y, nowSca1.y,
                nowSca1.z);
        }
    }

    private void OnDrawLine()
    {
        // Two-point line between the two animation objects, rebuilt every frame.
        this.line.positionCount = 2;
        this.line.SetPosition(0, this.SantaClausAni.transform.position);
        this.line.SetPosition(1, this.elkAni.transform.position);
    }

    public void speedRecover()
    {
        // Asleep roles keep whatever speed they have; speedStop has no such check and can stop
        // them at any time.
        if (this.isSleep)
        {
            return;
        }
        
        this.rotateSpeed = 200f;
    }

    public void speedGearDown()
    {
        if (this.isSleep)
        {
            return;
        }
        
        this.rotateSpeed = 60f;
    }

    public void speedStop()
    {
        this.rotateSpeed = 0f;
    }

    public void beHitFrame()
    {
        // Shows the beInjured overlay for half a second, after which beHitFrameDelay hides it.
        this.frameIma.Find("beInjured").gameObject.SetActive(true);

        Invoke("beHitFrameDelay", 0.5f);
    }

    void beHitFrameDelay()
    {
        this.frameIma.Find("beInjured").gameObject.SetActive(false);
    }

    /// <summary>
    /// 改变动作，根据动作名字1001-1005
    /// 衣服与动作关联（正常动作与跑动对应，碰撞与受伤对应）
    /// </summary>
    /// <param name="actName"></param>
    /// <param name="skinName"></param>
    /// <param name="isLoop"></param>
    public void changeActSkin(string actName, string skinName, bool isLoop)
    {
        // The skeleton is chosen by the current mover. Its skin is changed first because
        // changeTheSkin reinitialises the skeleton, and then the animation is set on track 0.
        Spine.Unity.SkeletonAnimation skeAni = null;
        if (mover == Mover.SANTACLAUS)
        {
            skeAni = SantaClausSkeleton;
            changeTheSkin(RoleId.SANTACLAUS, skinName);
        }
        else
        {
            skeAni = ElkSkeleton;
            changeTheSkin(RoleId.ELK, skinName);
        }
        
        skeAni.AnimationState.SetAnimation(0, actName, isLoop);

        // Only the hit animation is sped up; actComplete restores timeScale 1.
        if (actName == "1008_hit")
        {
            skeAni.timeScale = 1.5f;
        }

        // One-shot animations get actComplete, which puts the mover back on the looping run
        // animation with skin 1003.
        if (!isLoop)
        {
            skeAni.AnimationState.Complete += actComplete;
        }
    }

    private void actComplete(Spine.TrackEntry trackEntry)
    {
        Spine.Unity.SkeletonAnimation skeAni = null;
        if (mover == Mover.SANTACLAUS)
        {
            skeAni = SantaClausSkeleton;
            changeTheSkin(RoleId.SANTACLAUS, "1003");
        }
        else
        {
            skeAni = ElkSkeleton;
            changeTheSkin(RoleId.ELK, "1003");
        }
        
        skeAni.AnimationState.SetAnimation(0, "run", true);
        skeAni.timeScale = 1f;
        speedRecover();
    }

    public void changeTheSkin(RoleId roleid, string skinName)
    {
        Spine.Unity.SkeletonAnimation skeAni = null;
        if (roleid == RoleId.SANTACLAUS)
        {
            skeAni = SantaClausSkeleton;
        }
        else
        {
            skeAni = ElkSkeleton;
        }
        
        // Applies the skin by setting initialSkinName and reinitialising the skeleton with
        // overwrite.
        skeAni.initialSkinName = skinName;
        skeAni.Initialize(true);
    }

    private void exhaustion()
    {
        Debug.Log("exhaustion");
        // isSleep is set first, so the speedRecover calls reached later, from actComplete or
        // AttackAni, leave the speed at the 0 that StopAct sets.
        isSleep = true;
        changeActSkin("1010_vertigo", "1010", true);
        
        StopAct();
        
        PlayParticle((int)ParticleType.SLEEP_ONE);
        PlayParticle((int) ParticleType.SLEEP_TWO);
        this.frameIma.Find("tired").gameObject.SetActive(true);
    }

    private void run()
    {
        // With no lives left, the roles stay asleep: isSleep, isCanClick and the tired overlay are
        // left unchanged.
        if (GetCurLife() <= 0)
        {
            return;
        }
        
        Debug.Log("run");
        
        changeActSkin("run", "1003", true);
        isSleep = false;
        isCanClick = true;
        speedRecover();

        this.frameIma.Find("tired").gameObject.SetActive(false);
    }

    public void DoSleep()
    {
        exhaustion();
    }

    public void DoWakeUp()
    {
        run();
        // The sleep particles stop even when run returned early.
        StopParticle((int) ParticleType.SLEEP_ONE);
        StopParticle((int)ParticleType.SLEEP_TWO);
    }

    public void setInvincible(int _time = 5)
    {
        // Defaults to five seconds; when the coroutine ends, it clears the flag, stops both
        // particles and emits CloseInvincibleEnergy.
        isInvincible = true;
        PlayParticle((int) ParticleType.INVINCIBLE_ONE);
        PlayParticle((int) ParticleType.INVINCIBLE_TWO);
        StartCoroutine(InvincibleDelay(_time));
    }

    IEnumerator InvincibleDelay(int _time)
    {
        yield return new WaitForSeconds(_time);
        StopParticle((int) ParticleType.INVINCIBLE_ONE);
        StopParticle((int) ParticleType.INVINCIBLE_TWO);
        isInvincible = false;
        EventMgr.Instance.EmitEvent(EventTypeID.CloseInvincibleEnergy);

    }

    public void Gigantism()
    {
        isInvincible = true;
        // Scales to a positive (2, 2, 2), which drops the facing sign; RoleToward rebuilds the
        // sign from the y scale when the mover is in one of its flip regions.
        elkAni.transform.DOScale(new Vector3(2f, 2f, 2f), .2f);
        SantaClausAni.transform.DOScale(new Vector3(2f, 2f, 2f), .2f);
        StartCoroutine(GigantismDelay());
    }

    IEnumerator GigantismDelay()
    {
        // After five seconds the flag clears and both objects shrink back over 0.2 s.
        yield return new WaitForSeconds(5f);
        isInvincible = false;
        elkAni.transform.DOScale(new Vector3(1f, 1f, 1f), .2f);
        SantaClausAni.transform.DOScale(new Vector3(1f, 1f, 1f), .2f);
    }

    public void StopAct()
    {
        // Blocks taps and zeroes the swing speed; the end of AttackAni, run and other speedRecover
        // calls undo it.
        isCanClick = false;
        speedStop();
    }

    /// <summary>
    /// 播放粒子
    /// </summary>
    /// <param name="id"></param>
    private void PlayParticle(int id)
    {
        // id indexes the particle array directly. After playing it, every call also sets the
        // far-run particle's yaw: SC_RUN_FAR when mover is ELK and ELK_RUN_FAR otherwise, at +90
        // degrees for rotateDir 1 and -90 for any other value.
        particle[id].Play();
        
        // 跑的地面粒子特效是在 相对父物体固定的位置， 父 矫正角度的节点
        // 因为生成的节点在父节点的方向是面朝父物体前方； 
        // 我们的父物体角色默认是面前方向是x正轴
        if (rotateDir == 1)
        {
            if (mover == Mover.ELK)
            {
                particle[(int) ParticleType.SC_RUN_FAR].transform.localRotation =
                    Quaternion.Euler(new Vector3(0.0f, 90f, 0.0f));
            }
            else
            {
                particle[(int) ParticleType.ELK_RUN_FAR].transform.localRotation =
                    Quaternion.Euler(new Vector3(0.0f, 90f, 0.0f));
            }
        }
        else
        {
            if (mover == Mover.ELK)
            {
                particle[(int) ParticleType.SC_RUN_FAR].transform.localRotation =
                    Quaternion.Euler(new Vector3(0.0f, -90.0f, 0.0f));
            }
            else
            {
                particle[(int) ParticleType.ELK_RUN_FAR].transform.localRotation =
                    Quaternion.Euler(new Vector3(0.0f, -90.0f, 0.0f));
            }
            
        }
        
        
    }

    /// <summary>
    /// 关闭粒子
    /// </summary>
    /// <param name="id"></param>
    public void StopParticle(int id)
    {
        particle[id].Stop();
    }

    /// <summary>
    /// 攻击后角色变大；还原角色原大小
    /// </summary>
    private void recoverScale()
    {
        // Unit scale with positive x; RoleToward sets the facing sign again on later frames.
        elkAni.transform.localScale = new Vector3(1, 1, 1);
        SantaClausAni.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// 生成脚印
    /// </summary>
    private void CreateFootprint()
    {
        GameObject footprint = null;
        // Called from Move after mover is flipped, so the prefab and spawn point follow the new
        // mover.
        if (mover == Mover.SANTACLAUS)
        {
            footprint = GameObject.Instantiate(Resources.Load<GameObject>("footprint/footprint1"));
            footprint.transform.position = footprint1.position;
        }
        else
        {
            footprint = GameObject.Instantiate(Resources.Load<GameObject>("footprint/footprint2"));
            footprint.transform.position = footprint2.position;
        }

        // The parent follows standObj. If its parent is named Role, the footprint goes under the
        // terrain rotated 90 on x; otherwise it goes under that parent with no rotation. A parent
        // named leaf then overrides this with -90 on x.
        if (standObj.transform.parent.name == "Role")
        {
            footprint.transform.parent = TreeainObj.transform;
            footprint.transform.localRotation = Quaternion.Euler(90, 0, 0);
        }
        else
        {
            footprint.transform.parent = standObj.transform.parent;
            footprint.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }

        if (standObj.transform.parent.name == "leaf")
        {
            footprint.transform.parent = standObj.transform.parent;
            footprint.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        }
    }
    public bool isHaveMonster(Transform tra)
    {
        bool isHave = false;
        // Looks 5 units around the pivot on the Monster layer. The result is true for any collider
        // found, but only Demon, BigDemon and DemonBoss get their targetPos set.
        Collider[] hitCollider = Physics.OverlapSphere(standRole.transform.position,
            5f, 1<<LayerMask.NameToLayer("Monster"));
        if (hitCollider.Length > 0)
        {
            isHave = true;
        }
        for (int i = 0; i < hitCollider.Length; i++)
        {
            if (hitCollider[i].transform.name == "Demon")
            {
                hitCollider[i].transform.GetComponent<Demon>().targetPos = tra;
            }

            if (hitCollider[i].transform.name == "BigDemon")
            {
                hitCollider[i].transform.GetComponent<BigDemon>().targetPos = tra;
            }

            if (hitCollider[i].transform.name == "DemonBoss")
            {
                hitCollider[i].transform.GetComponent<DemonBoss>().targetPos = tra;
            }
        }
        return isHave;
    }

    public UnityEngine.LineRenderer line;
    public Mover mover;

    public float rotateSpeed;
    /// <summary>
    /// Swing direction, 1 or -1; Start sets 1, and Move and changeRotateDir flip it.
    /// </summary>
    public int rotateDir;
    /// <summary>
    /// Result of the last DetectStand.
    /// </summary>
    public bool isCanStand;
    
    public GameObject monsterObj;
    
    public Material UiGrayMat = null;
    public Material UiDeafultMat = null;
    public bool isSleep;

    public Vector3 initDir;
    public float initDis;
    /// <summary>
    /// Arm length set by TouchScreen as initDis times 1 plus 0.07 per step.
    /// </summary>
    public float curDis;
    /// <summary>
    /// Number of arm-lengthening steps so far, from 0 up to 3.
    /// </summary>
    public int changeLengthIndex;

    /// <summary>
    /// Pivot-minus-mover vector saved at the last accepted tap.
    /// </summary>
    public Vector3 lastPos;
    private bool isCanChangeLen;

    public float moveAngle = 0;
    public Vector3 dirVector3;

    public bool isStandLeaf;
    public float leafAngle;

    public bool isStandIce;

    public bool isStandBridge;

    public float sleighRotateDir;
    public float sleighRotateV;
    /// <summary>
    /// Indexed by ParticleType values cast to int, or by raw ints in Move.
    /// </summary>
    public ParticleSystem[] particle;

    private Transform frameIma;

    /// <summary>
    /// True from a hit in DetectAttacks until the AttackAni tween chain finishes.
    /// </summary>
    private bool isAttack;
    /// <summary>
    /// Set by changeRotateDir and cleared at the end of Move.
    /// </summary>
    public bool isChangeRotate;

    [SerializeField] private GameObject TreeainObj;
    public Transform footprint1;
    public Transform footprint2;

    /// <summary>
    /// Tread chosen by DetectStand or DetectProps for the latest box cast.
    /// </summary>
    private GameObject treadObj;

    /// <summary>
    /// Hit from DetectStand's box cast.
    /// </summary>
    private RaycastHit m_Hit;
    /// <summary>
    /// Handoff flag between DetectAttacks and DetectProps, true only when the last tap hit nothing.
    /// </summary>
    private bool isMove;
}
