using UnityEngine;
using DG.Tweening;

public class Sleigh : MonoBehaviour
{
    public void setBeTrample()
    {
        // During the ride the swinger turns slowly the way it was going (SantaClausControl), and
        // the normal swing comes back at the end.
        RoleControl.Instance.isNeedRotate = false;
        RoleControl.Instance.sleighRotateDir = RoleControl.Instance.rotateDir;
        transform.DOMove(transform.position + transform.forward * 5f, 3f).OnComplete(() =>
        {
            RoleControl.Instance.isNeedRotate = true;
        });
    }
}
