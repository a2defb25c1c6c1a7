using UnityEngine;

public class starBall : MonoBehaviour
{
    public void FallingStars()
    {
    }

    public void beHit(Vector3 pos)
    {
    }
}
