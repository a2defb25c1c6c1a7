using UnityEngine;

public class Sleigh : MonoBehaviour
{
    public void setBeTrample()
    {
    }
}
