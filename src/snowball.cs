using UnityEngine;

/// <summary>
/// The snowman's throw. It flies level at the target, or along that line turned 30° about Y. A
/// role's hit sends it away from the striker, and MonsterBase.OnTriggerEnter then hurts the
/// monster it reaches. It is gone after lifeTime seconds.
/// </summary>
public class snowball : MonoBehaviour
{
    public bool isRebound;//是否被击回
    public float speed = 4f;
    public float lifeTime = 3f;
    Vector3 moveDir;

    void Update()
    {
        transform.Translate(moveDir * speed * Time.deltaTime, Space.World);
    }

    public void Attack(Vector3 target)
    {
        Throw(target, 0);
    }

    // A positive turn about Y is clockwise seen from above.
    public void AttackAnticlockwise(Vector3 target)
    {
        Throw(target, -30);
    }

    public void AttackClockwise(Vector3 target)
    {
        Throw(target, 30);
    }

    public void beAttacked(Vector3 pos)
    {
        isRebound = true;
        moveDir = -LevelDir(pos);
    }

    void Throw(Vector3 target, float angle)
    {
        moveDir = Quaternion.AngleAxis(angle, Vector3.up) * LevelDir(target);
        Destroy(gameObject, lifeTime);
    }

    Vector3 LevelDir(Vector3 target)
    {
        Vector3 dir = target - transform.position;
        dir.y = 0;
        return dir.normalized;
    }
}
