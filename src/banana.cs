using UnityEngine;
using DG.Tweening;

public class banana : MonoBehaviour
{
    private bool isSlide;

    public void Slide()
    {
        // Slides 2 units along its forward over 1 s, only once.
        if (isSlide)
        {
            return;
        }
        isSlide = true;
        transform.DOMove(transform.position + transform.forward * 2f, 1f);
    }
}
