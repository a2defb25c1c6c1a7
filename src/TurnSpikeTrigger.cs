using UnityEngine;

public class TurnSpikeTrigger : MonoBehaviour
{
    // Tagged attackProp: SantaClausControl takes a touch of it as a hurt.
    public GameObject spikes;
    private bool isTrigger;

    public void move()
    {
        // The trap fires only once.
        if (isTrigger)
        {
            return;
        }
        isTrigger = true;
        spikes.SetActive(true);
        Invoke("SpikesDown", 1f);
        Common.AddPlayerData(Common.GameType.TriggerTrap, 1);
    }

    private void SpikesDown()
    {
        spikes.SetActive(false);
    }
}
