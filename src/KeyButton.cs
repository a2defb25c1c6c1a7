using UnityEngine;

public class KeyButton : MonoBehaviour
{
    public GameObject door;

    public void OpenDoor()
    {
        // Called on every trigger step while the pivot stands here; the door itself opens once.
        door.GetComponent<door>().Open();
    }
}
