using UnityEngine;

public class snowball : MonoBehaviour
{
    public bool isRebound;

    public void Attack(Vector3 target)
    {
    }

    public void AttackAnticlockwise(Vector3 target)
    {
    }

    public void AttackClockwise(Vector3 target)
    {
    }

    public void beAttacked(Vector3 pos)
    {
    }
}
