using UnityEngine;

/// <summary>
/// The bear's ground check, on its child named "GameObject": true while touching a Ground collider.
/// </summary>
public class WhiteBearCol : MonoBehaviour
{
    public bool isOnGround;//是否在地面上

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Ground")
        {
            isOnGround = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Ground")
        {
            isOnGround = false;
        }
    }
}
