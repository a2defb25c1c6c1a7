using UnityEngine;

public class KeyButton : MonoBehaviour
{
    public GameObject door;
    private bool isOpen;

    public void OpenDoor()
    {
        // Called on every trigger step while the pivot stands here; the door opens once.
        if (isOpen)
        {
            return;
        }
        isOpen = true;
        door.GetComponent<door>().Open();
    }
}
