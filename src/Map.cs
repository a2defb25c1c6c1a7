using UnityEngine;

/// <summary>
/// The level's terrain: clears the level's counters at Start and banks the level's gold.
/// </summary>
public class Map : MonoBehaviour
{
    void Start()
    {
        Common.InitCommonData();
    }

    public void SaveMap()
    {
        PlayerManager._PlayerData.Gold += PlayerManager._PlayerData.levelGold;
        PlayerManager._PlayerData.levelGold = 0;
        PlayerManager._PlayerData.nodeGold = 0;
        PlayerManager.SavePlayer();
    }
}
