using UnityEngine;

/// <summary>
/// The level's terrain: clears the level's counters and the node's gold at Start, since each start of
/// the level starts a new node, and banks the level's gold.
/// </summary>
public class Map : MonoBehaviour
{
    void Start()
    {
        Common.InitCommonData();
        PlayerManager._PlayerData.nodeGold = 0;
    }

    public void SaveMap()
    {
        PlayerManager._PlayerData.Gold += PlayerManager._PlayerData.levelGold;
        PlayerManager._PlayerData.levelGold = 0;
        PlayerManager._PlayerData.nodeGold = 0;
        PlayerManager.SavePlayer();
    }
}
