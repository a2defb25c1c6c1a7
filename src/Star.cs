using UnityEngine;

public class Star : MonoBehaviour
{
    public int type = 1;
}
