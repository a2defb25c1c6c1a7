using UnityEngine;

public class door : MonoBehaviour
{
    public void Open()
    {
    }
}
