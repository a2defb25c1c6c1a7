using UnityEngine;

public class TurnSpikeTrigger : MonoBehaviour
{
    public void move()
    {
    }
}
