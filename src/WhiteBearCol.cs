using UnityEngine;

public class WhiteBearCol : MonoBehaviour
{
    public bool isOnGround;
}
