using UnityEngine;
using DG.Tweening;

public class floatingIce : MonoBehaviour
{
    private Vector3 initScale;

    private void Awake()
    {
        initScale = transform.localScale;
    }

    public void ScaleAni()
    {
        // The ice bobs under the pivot and comes back.
        DOTween.Sequence().Append(transform.DOScale(initScale * 0.9f, 0.15f))
            .Append(transform.DOScale(initScale, 0.15f));
    }
}
