using UnityEngine;
using DG.Tweening;

public class starBall : MonoBehaviour
{
    private bool isFalling;

    public void FallingStars()
    {
        // The stars drop only once.
        if (isFalling)
        {
            return;
        }
        isFalling = true;
        helpMethod.Instance.CreateStar(transform, 5, 0.3f);
    }

    public void beHit(Vector3 pos)
    {
        // Knocked 1 unit away from the hitter on the ground plane over 0.3 s.
        Vector3 dir = transform.position - pos;
        dir.y = 0;
        transform.DOMove(transform.position + dir.normalized, 0.3f);
    }
}
