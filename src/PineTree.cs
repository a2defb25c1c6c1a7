using UnityEngine;

public class PineTree : MonoBehaviour
{
    public void beAttacked()
    {
    }
}
