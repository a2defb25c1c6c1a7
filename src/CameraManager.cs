using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;
    public Transform MainCamera;

    public void Observe(Transform target)
    {
    }
}
