using UnityEngine;

/// <summary>
/// The dwarf's throw. It flies level at the target until a role hits it, then back at its
/// thrower, whom MonsterBase.OnTriggerEnter then hurts. It is gone after lifeTime seconds.
/// </summary>
public class arms : MonoBehaviour
{
    public bool isRebound;//是否被击回
    public float speed = 5f;
    public float lifeTime = 3f;
    GameObject owner;
    Vector3 moveDir;

    void Update()
    {
        transform.Translate(moveDir * speed * Time.deltaTime, Space.World);
    }

    public void Attack(Vector3 target, GameObject owner)
    {
        this.owner = owner;
        moveDir = LevelDir(target);
        Destroy(gameObject, lifeTime);
    }

    /// <summary>
    /// pos: the striker's position. With the thrower gone it flies on away from pos.
    /// </summary>
    public void beAttacked(Vector3 pos)
    {
        isRebound = true;
        moveDir = owner != null ? LevelDir(owner.transform.position) : -LevelDir(pos);
    }

    Vector3 LevelDir(Vector3 target)
    {
        Vector3 dir = target - transform.position;
        dir.y = 0;
        return dir.normalized;
    }
}
