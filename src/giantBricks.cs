using UnityEngine;

public class giantBricks : MonoBehaviour
{
    public void setBeTrample()
    {
    }
}
