using UnityEngine;

public class Map : MonoBehaviour
{
    public void SaveMap()
    {
    }
}
