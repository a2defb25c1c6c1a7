using UnityEngine;

public class ChristmasTree : MonoBehaviour
{
    public void beAttacked()
    {
    }
}
