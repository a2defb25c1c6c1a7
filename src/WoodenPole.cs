using UnityEngine;

public class WoodenPole : MonoBehaviour
{
    public void setRotate()
    {
    }
}
