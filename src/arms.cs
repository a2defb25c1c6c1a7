using UnityEngine;

public class arms : MonoBehaviour
{
    public bool isRebound;

    public void Attack(Vector3 target, GameObject owner)
    {
    }

    public void beAttacked(Vector3 pos)
    {
    }
}
