using UnityEngine;

public class Observe : MonoBehaviour
{
    public Transform target;

    public void Move()
    {
    }
}
