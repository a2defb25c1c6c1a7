using UnityEngine;

public class KeyButton : MonoBehaviour
{
    public GameObject door;

    public void OpenDoor()
    {
    }
}
