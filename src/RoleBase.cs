using UnityEngine;

public class RoleBase : MonoBehaviour
{
    public Rigidbody body;
    public RoleId roleId;
    public bool isExitCollider = true;
    public float leafRotateCoe = 1;

    public void changeLineLength(GameObject pivot)
    {
    }

    public void resetLength()
    {
    }

    public void changeRotateDir(RoleId id)
    {
    }

    public void toFrontRun()
    {
    }

    public void frontChange()
    {
    }

    public void hitFun()
    {
    }

    public void beAttacked()
    {
    }
}
