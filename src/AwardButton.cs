using UnityEngine;

public class AwardButton : MonoBehaviour
{
    public void setBeTrample()
    {
    }
}
