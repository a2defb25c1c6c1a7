using UnityEngine;
using DG.Tweening;

public class WoodenPole : MonoBehaviour
{
    public void setRotate()
    {
        // A quarter turn about Y over 1 s; the pivot standing on it turns with it.
        Vector3 euler = transform.eulerAngles;
        transform.DORotate(new Vector3(euler.x, euler.y + 90f, euler.z), 1f);
    }
}
