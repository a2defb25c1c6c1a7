/*
 * Shared base for Spine-animated enemies. It covers health and a screen-space health bar, spotting
 * and chasing the player, pausing and resuming a DOTween path, knockback when hit, and death
 * rewards. Subclasses call detectionTarget, traceTarget and returnInitPos from their own Update:
 * detectionTarget sets isFindTarget, which the other two read. When a chase or a hit pauses the
 * path, the current position is saved in tweenPathPos, and detectionTarget walks back to it before
 * resuming the path. Many branches compare monsterName strings, so each subclass must set that
 * name before those branches run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class MonsterBase : MonoBehaviour
{

    /// <summary>
    /// Vector3.zero means no paused position is saved; detectionTarget only walks back and resumes
    /// the path when this is non-zero.
    /// </summary>
    public Vector3 tweenPathPos = Vector3.zero;//Tween当前移动位置
    public SkeletonAnimation skeletonAni;
    public DOTweenPath tweenPath;
    /// <summary>
    /// Snowman slides the door this far along X instead of calling door.Open.
    /// </summary>
    public float MoveDis = 6f;//门物体开启移动距离
    public Tween gobackTween;//推开tween
    /// <summary>
    /// True while the path is paused by a chase or hit; it keeps later chase frames from pausing
    /// again and overwriting tweenPathPos.
    /// </summary>
    public bool isDoPause;
    /// <summary>
    /// Home point for returnInitPos; it is only used when there is no tween path.
    /// </summary>
    public Vector3 initPos = Vector3.zero;//初始化位置
    public int id;//id
    public int BossId;
    public string monsterName = "monsterBase";//monster名称

    public bool isNeedFindTarget = true;//是否需要寻找目标
    public bool isHaveKey;//是否存在门钥匙
    public GameObject doorObj;//门物体

    public float speed = 1f;//移动速度
    public float detectionRange;//探测距离
    public float attackRange;//攻击距离是否数值    
    public int healthPoint;//健康点
    public int curHealthPoint;//健康点
    public bool isFindTarget;//是否发现目标
    public Transform parentTra;//父物体

    public bool isGenerateBomb;//是否生成炸弹
    public GameObject bombPre;//炸弹预设
    /// <summary>
    /// Set by attackAni and cleared only when returnInitPos reaches initPos, so a monster attacks
    /// once per trip away from home.
    /// </summary>
    public bool isAttacked = false;//是否被攻击过
    /// <summary>
    /// Guards AttackComplete so its reset runs only once per attack.
    /// </summary>
    public bool isAtkComplete = false;//攻击播放完成

    public GameObject BloodStripObj;
    public GameObject BloodStrip;

    public int starNum;//生成星星数量
    /// <summary>
    /// True for 0.3 s after a non-lethal hit, cleared by delay().
    /// </summary>
    public bool isBeAttack;//是否被攻击
    /// <summary>
    /// If set, the camera is told to observe this transform when the monster dies.
    /// </summary>
    public Transform targetPos;//攻击是指定的目标

    /// <summary>
    /// Makes traceTarget and returnInitPos switch animation only on the change between chasing and
    /// resting, not every frame.
    /// </summary>
    public bool isRunning = false;
    /// <summary>
    /// Cleared for 1.2 s by hitAni; both attackAni and traceTarget do nothing while it is false.
    /// </summary>
    public bool isCanAttack = true;
    /// <summary>
    /// Screen-space pixels added to the bar's Y so it sits above the sprite.
    /// </summary>
    public float offset = 50f;


    void Start()
    {
        skeletonAni = transform.GetComponent<SkeletonAnimation>();
        tweenPath = transform.GetComponent<DOTweenPath>();
    }

    void Update()
    {

    }

    /// <summary>
    /// Clones the HpSlider template under UIRoot/BloodStrip and fills it to healthPoint, so
    /// healthPoint must be set before this call. A missing UIRoot makes the first Find return null
    /// and throw. The fill's uvRect width equals healthPoint, e.g. 3 gives Rect(0, 0, 3, 1).
    /// </summary>
    public void CreateBloodStrip()
    {
         GameObject uiRoot = GameObject.Find("UIRoot");
         BloodStripObj = uiRoot.transform.Find("BloodStrip").transform.Find("HpSlider").gameObject;
         BloodStrip = Instantiate(BloodStripObj, uiRoot.transform.Find("BloodStrip").transform);
         BloodStrip.SetActive(true);
         BloodStrip.transform.GetComponent<Slider>().maxValue = healthPoint;
         BloodStrip.transform.GetComponent<Slider>().value = healthPoint;
         BloodStrip.transform.Find("Fill Area").transform.Find("Fill").GetComponent<BloodImage>().uvRect = new Rect(0f, 0f, healthPoint, 1f);
    }

    public void UpdateBloodStrip()
    {
        // Clamps overkill so the slider never receives a negative value.
        if(healthPoint <= 0)
        {
            healthPoint = 0;
        }
        BloodStrip.transform.GetComponent<Slider>().value = healthPoint;
        if(BloodStrip.transform.GetComponent<Slider>().value <= 0)
        {
             // Destroys the bar. Dwarf, Snowman, SnowmanBoss and Seal then return without
             // scheduling death(); for every other name, death runs by name 1.5 s later.
             Destroy(BloodStrip);
            if(monsterName == "Dwarf")
            {
                return;
            }
            if (monsterName == "Snowman" || monsterName == "SnowmanBoss")
            {
                return;
            }     
            if (monsterName == "Seal")
            {
                return;
            }
            Invoke("death" ,1.5f);
        }
    }
    /// <summary>
    /// Boss names get 15 stars; others get Random.Range(2, 5), whose integer upper bound is
    /// exclusive, so 2, 3 or 4. The key and door handling matches DieComplete.
    /// </summary>
    private void death()
    {
        if(monsterName == "DemonBoss" || monsterName == "SnowmanBoss" || monsterName == "WhiteBearBoss")
        {    
             starNum = 15;
        }
        else
        {
             starNum = Random.Range(2,5);
        }
        helpMethod.Instance.CreateStar(transform,starNum,0.4f,1);

        if (isHaveKey)
        {
            MusicManager.Instance.PlayMusicEff("openDoor");
            if (doorObj != null)
            {
                doorObj.transform.GetComponent<door>().Open();
            }
        }
         Destroy(gameObject);
    }

    /// <summary>
    /// Replaces whatever plays on track 0; it does nothing if no SkeletonAnimation was found.
    /// </summary>
    public void playAni(string aniName, bool isLoop)
    {
        if (skeletonAni == null)
        {
            return;
        }
        skeletonAni.AnimationState.SetAnimation(0, aniName, isLoop);
    }
  

    /// <summary>
    /// Refuses during the hit lockout, after an attack already started on this trip, or once dead.
    /// Setting speed to 0 stops traceTarget movement, because its step is multiplied by speed.
    /// </summary>
    public void attackAni()
    {
        if(!isCanAttack){
            return;
        }
        if (isAttacked || healthPoint <= 0)
        {
            return;
        }
        isAttacked = true;
        isAtkComplete = false;
        speed = 0;
         // A monster named Seal keeps the flags and speed 0 but plays no attack, so AttackComplete
         // never runs for it.
         if(transform.name == "Seal")
        {
            return;
        }
        TrackEntry trackEntry = skeletonAni.AnimationState.SetAnimation(0, "attack", false);
        trackEntry.Complete += new Spine.AnimationState.TrackEntryDelegate(AttackComplete);
    }

    /// <summary>
    /// Restores speed, clears target flags and switches to the run or fly loop. isAttacked stays
    /// true until the monster is home again.
    /// </summary>
    private void AttackComplete(Spine.TrackEntry trackEntry)
    {
        if (isAtkComplete)
        {
            return;
        }
        isAtkComplete = true;
        speed = 1;
        isNeedFindTarget = false;
        isFindTarget = false;
        runAni();
    }
    /// <summary>
    /// Plays the hit clip and blocks attacks until CanAttack runs by name 1.2 s later.
    /// </summary>
    public void hitAni()
    {        
        if (skeletonAni == null)
        {
            return;
        }
        skeletonAni.AnimationState.SetAnimation(0, "hit", false);
        isCanAttack = false;
        Invoke("CanAttack" ,1.2f);

    }

    private void CanAttack()
    {
        isCanAttack = true;
    }

    /// <summary>
    /// Only Demon-family names fly and WhiteBear names run; for any other name the current
    /// animation keeps playing.
    /// </summary>
    private void runAni()
    {
        if(monsterName == "Demon" || monsterName =="BigDemon" || monsterName == "DemonBoss")
        {
            skeletonAni.AnimationState.SetAnimation(0, "fly", true);
        }
        if(monsterName == "WhiteBear" || monsterName == "WhiteBearBoss")
        {
           skeletonAni.AnimationState.SetAnimation(0, "run", true);  
        }
    }

    /// <summary>
    /// Nothing is spotted while the player's life is 0 or less. Out of range with a saved path
    /// position, the monster steps back at 0.8 × speed units per second. Within 0.01 units it
    /// resumes the path and clears the saved position; at speed 1 and 60 fps each step is about
    /// 0.013 units.
    /// </summary>
    public void detectionTarget(Vector3 targetVec)
    {
        if(RoleControl.Instance.GetCurLife() <= 0)
        {
            isFindTarget = false;
            return;
        }
        float dis = (targetVec - transform.position).magnitude;
        if(dis <= detectionRange)
        {
            isFindTarget = true;
        }
        else
        {
            isFindTarget = false;
                    //返回Tween
            if (tweenPathPos != Vector3.zero && tweenPath != null)
            {
                isDoPause = false;
                transform.position = Vector3.MoveTowards(transform.position, tweenPathPos, speed * Time.deltaTime * 0.8f);
                if ((transform.position - tweenPathPos).magnitude <= 0.01f)
                {
                    tweenPath.DOPlay();
                    tweenPathPos = Vector3.zero;
                } 
            }
        }
    }

    /// <summary>
    /// Stops during invincibility or the hit lockout. On the first chase frame it plays fly or run
    /// once, then moves 0.65 × speed units per second along the normalized direction, so distance
    /// does not change the pace.
    /// </summary>
    public virtual void traceTarget(Vector3 targetVec)
    {
        if (RoleControl.Instance.isInvincible || !isCanAttack)
        {
            return;
        }
        if (!isFindTarget)
        {
            return;
        }
        if (!isRunning)
        {
            isRunning = true;
            if(monsterName == "Demon" || monsterName == "BigDemon")
            {
                playAni("fly", true);
            }
            else
            {
                playAni("run", true);
            }
        }
        //tween中止
        if (tweenPath != null && !isDoPause)
        {
            // Saves where the path was left so detectionTarget can walk back here later.
            isDoPause = true;
            tweenPath.DOPause();
            tweenPathPos = transform.position;
        }
        Vector3 dir = (targetVec - transform.position).normalized;
        transform.position += speed * dir * Time.deltaTime * 0.65f;
        // The id is the one WhiteBear.Start assigns. Moving left (dir.x < 0) gives scale X 1 and
        // moving right gives −1, turning the sprite toward the player.
        if (id == Monster_data.id[4])
        {
            if (dir.x < 0)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
          
        }
    }

    /// <summary>
    /// Runs only when no target is found. It walks only if there is no tween path, because with a
    /// path detectionTarget does the returning.
    /// </summary>
    public void returnInitPos()
    {
        if (!isFindTarget)
        {
            //返回Tween
            if (tweenPath == null)
            {
                Vector3 dir = (initPos - transform.position).normalized;
                transform.position += speed * dir * Time.deltaTime * 0.65f;
            }
            if ((initPos - transform.position).magnitude <= 0.1f)
            {
                // Snaps onto initPos once within 0.1, resets isAttacked so attacks are possible
                // again, and plays the idle loop once via isRunning.
                transform.position = initPos;
                isAttacked = false;
                if (isRunning)
                {
                    isRunning = false;
                    if(monsterName == "Demon" || monsterName == "BigDemon")
                    {
                       playAni("fly", true);
                    }
                    else
                    {
                       playAni("breath", true);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Ignores hits once health is 0. A lethal hit untags the monster, plays die with DieComplete,
    /// stops movement and records and saves kill stats.
    /// </summary>
    public virtual void beAttacked(Vector3 pos, int attack =1)
    {
        if (healthPoint <= 0)
        {
            return;
        }
        healthPoint -= attack;
        UpdateBloodStrip();
        if (healthPoint <= 0)
        {
            if(targetPos != null)
            {
                CameraManager.Instance.Observe(targetPos);
            }
            Debug.Log("------------------------------------------------- death ---");
            transform.tag = "Untagged";
            Spine.TrackEntry trackEntry = skeletonAni.AnimationState.SetAnimation(0, "die", false);
            trackEntry.Complete += new Spine.AnimationState.TrackEntryDelegate(DieComplete);
            speed = 0;
            Common.AddPlayerData(Common.GameType.KillMonster, id, 1);
            if(monsterName == "DemonBoss")
            {
                Common.isDemonBossDeath = true;
                Common.AddPlayerData(Common.GameType.KillBoss, BossId, 1);
            }
            PlayerManager.SavePlayer();
            return;
        }
        // Pauses the path on a non-lethal hit the same way a chase does, so detectionTarget later
        // brings the monster back to it.
        if (tweenPath != null && !isDoPause)
        {
            isDoPause = true;
            tweenPath.DOPause();
            tweenPathPos = transform.position;
        }
        isBeAttack = true;
        // GetBack
        Spine.TrackEntry trackEntry1 = skeletonAni.AnimationState.SetAnimation(0, "hit", false);
        trackEntry1.Complete += (trackEntry) => {
            moveTweenFun();
        };
        // Knocks the monster 1 unit away from pos over 0.3 s. When pos is its own position, as
        // OnTriggerEnter passes, the direction is Vector3.zero and it does not move.
        Vector3 dir = (transform.position - pos).normalized;
        transform.DOMove(transform.position + dir ,0.3f);

        Invoke("delay", 0.3f);

    }

    private void delay()
    {
        isBeAttack = false;
    }

    /// <summary>
    /// Holds the monster still for 0.5 s after the hit clip, then dizComplete restores speed 1; a
    /// dead monster keeps speed 0.
    /// </summary>
    public virtual void moveTweenFun()
    {
        speed = 0;
        if (healthPoint <= 0)
        {
            return;
        }
        runAni();
        Invoke("dizComplete", 0.5f);
    }

    private void dizComplete()
    {
        speed = 1;
    }

    /// <summary>
    /// BigDemon with isGenerateBomb drops a bomb named Missile at its own local position under the
    /// same parent, unless the static DemonBoss-death flag is set. The rewards match death().
    /// </summary>
    public virtual void DieComplete(Spine.TrackEntry trackEntry)
    {
        if(monsterName == "BigDemon" && !Common.isDemonBossDeath)
        {
            if(isGenerateBomb && bombPre != null)
            {
                GameObject obj = Instantiate(bombPre,transform.parent);
                obj.transform.localPosition = transform.localPosition;
                obj.transform.name = "Missile";
            }
        }
        
        if(monsterName == "DemonBoss" || monsterName == "SnowmanBoss" || monsterName == "WhiteBearBoss")
        {    
             starNum = 15;
        }
        else
        {
             starNum = Random.Range(2,5);
        }
        helpMethod.Instance.CreateStar(transform,starNum,0.4f,1);

        if (isHaveKey)
        {
            MusicManager.Instance.PlayMusicEff("openDoor");
            if (doorObj != null)
            {
                doorObj.transform.GetComponent<door>().Open();
            }
        }

        Debug.Log("------------------------------------------------- DieComplete ---");
        Destroy(gameObject);
    }

    /// <summary>
    /// Parents a MonsterKey prefab to the monster at local (0, 0.9, −1), so the key moves and is
    /// destroyed with it.
    /// </summary>
    public void CreateKey()
    {
        if (!isHaveKey)
        {
            return;
        }
        GameObject keyObj = Instantiate<GameObject>(Resources.Load<GameObject>("prop/MonsterKey"));
        keyObj.transform.parent = transform;
        keyObj.transform.localPosition = new Vector3(0,0.9f, -1);
    }

    /// <summary>
    /// Weapons hurt only once rebounded, and only a living monster. Each such hit adds a
    /// WeaponAttckBoss stat, saves, and destroys the weapon. Touching SantaClaus or elk starts an
    /// attack.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "weapon")
        {
            if (other.name == "arms")
            {
                if (other.transform.GetComponent<arms>().isRebound && healthPoint > 0)
                {
                    // Passing its own position yields a zero knockback direction.
                    beAttacked(transform.position);
                    Common.AddPlayerData(Common.GameType.WeaponAttckBoss, 1,1);
                    PlayerManager.SavePlayer();
                    Destroy(other.gameObject);
                }
            }
            if (other.name == "snowball")
            {
                if (other.transform.GetComponent<snowball>().isRebound && healthPoint > 0)
                {
                    beAttacked(transform.position);
                    Common.AddPlayerData(Common.GameType.WeaponAttckBoss, 1,1);
                    PlayerManager.SavePlayer();
                    Destroy(other.gameObject);
                }
            }

        }
        if(other.tag == "SantaClaus" || other.tag == "elk")
        {
            // Reaching one of these tags starts an attack, subject to the checks in attackAni.
            attackAni();
        }
    }

    public void OnTriggerStay(Collider other)
    {

    }

    public void OnTriggerExit(Collider other)
    {
    }
}
