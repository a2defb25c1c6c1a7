using System;
using System.Collections.Generic;

/// <summary>
/// Saved state of the player. The lists are keyed by monster, boss, weapon, trap and pickup id.
/// </summary>
[Serializable]
public class PlayerData
{
    // Upgrades: max life is liveIndex + 1; attackIndex is the damage of one attack.
    public int liveIndex = 2;
    public int currentLive = 3;
    public int recoveryTimeIndex;
    public int attackIndex = 1;

    // Task counters
    public List<ItemData> enemyList = new List<ItemData>();
    public List<ItemData> bossList = new List<ItemData>();
    public List<ItemData> weaponList = new List<ItemData>();
    public List<ItemData> trapList = new List<ItemData>();
    public List<ItemData> itemList = new List<ItemData>();
    public int treadBrick;
    public int sendGift;
    public int foundTreeNum;
    public int level;
    public int distance;

    // Gold: saved total, gold of the current level, gold since the last node
    public int Gold;
    public int levelGold;
    public int nodeGold;

    // Seconds
    public int playLevelTime;
    public int playTime;

    public int levelPosIndex;
    public int levelNode;
    public bool isNeedSave;

    public bool isSoundOpen = true;
    public bool isMusicOpen = true;
    public bool isShakeOpen = true;

    public int ranking;
}
