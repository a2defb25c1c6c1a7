using UnityEngine;

public class Observe : MonoBehaviour
{
    public Transform target;

    public void Move()
    {
        // The camera shows the target and gives the clicks back when done.
        CameraManager.Instance.Observe(target);
    }
}
