/*
 * Lowers the brick 0.1 units over 0.3 s on the first setBeTrample and reports
 * Common.GameType.TreadBrick to Common.AddPlayerData.
 */
using UnityEngine;
using DG.Tweening;

public class giantBricks : MonoBehaviour
{
    private bool isTrample;

    public void setBeTrample()
    {
        // The concave brick sinks once.
        if (isTrample)
        {
            return;
        }
        isTrample = true;
        transform.DOLocalMoveY(transform.localPosition.y - 0.1f, 0.3f);
        Common.AddPlayerData(Common.GameType.TreadBrick);
    }
}
