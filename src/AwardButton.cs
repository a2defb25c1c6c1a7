/*
 * Guards a one-time reward: the first setBeTrample call sets isPress, and every later call returns
 * before moving or spawning anything.
 */
using UnityEngine;
using DG.Tweening;

public class AwardButton : MonoBehaviour
{
    private bool isPress;

    public void setBeTrample()
    {
        // Pressed once: it sinks and drops 5 stars.
        if (isPress)
        {
            return;
        }
        isPress = true;
        transform.DOLocalMoveY(transform.localPosition.y - 0.1f, 0.3f);
        helpMethod.Instance.CreateStar(transform, 5, 0.3f);
    }
}
