using UnityEngine;

/// <summary>
/// A pickup: 0 makes the role giant, 1 is a star worth one level gold, 2 makes it invincible, 3
/// gives one level life.
/// </summary>
public class Star : MonoBehaviour
{
    // Not "type": a prefab component's "type" key names its class.
    public int propType = 1;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "SantaClaus" && other.tag != "elk")
        {
            return;
        }
        Common.AddPlayerData(Common.GameType.CollectItem, propType);
        if (propType == 1)
        {
            Common.AddLevelGold();
        }
        else if (propType == 0)
        {
            RoleControl.Instance.Gigantism();
        }
        else if (propType == 2)
        {
            RoleControl.Instance.setInvincible();
        }
        else if (propType == 3)
        {
            Common.AddLevelLife();
        }
        Destroy(gameObject);
    }
}
