using UnityEngine;

public class banana : MonoBehaviour
{
    public void Slide()
    {
    }
}
