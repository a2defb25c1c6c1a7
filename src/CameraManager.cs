using UnityEngine;
using DG.Tweening;

/// <summary>
/// The main camera. Observe pans to a target in 0.5 s, holds 1 s, and pans back; clicks are off meanwhile.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public static CameraManager Instance;
    public Transform MainCamera;

    void Awake()
    {
        Instance = this;
        MainCamera = transform;
    }

    // The camera moves by the target's offset from the pivot, so the target stands where the pivot stood.
    public void Observe(Transform target)
    {
        RoleControl.Instance.isCanClick = false;
        Vector3 origin = MainCamera.position;
        Vector3 offset = target.position - RoleControl.Instance.standRole.transform.position;
        MainCamera.DOMove(origin + offset, 0.5f).OnComplete(() =>
        {
            MainCamera.DOMove(origin, 0.5f).SetDelay(1f).OnComplete(() =>
            {
                RoleControl.Instance.isCanClick = true;
            });
        });
    }
}
