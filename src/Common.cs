/*
 * Static helpers that hold cross-level game state and read or write the persistent player record
 * in PlayerManager._PlayerData. Text lookup picks one of three Language_data arrays by the
 * language code. Progress counters are addressed by GameType: list-backed types keep per-id
 * ItemData counts, the rest map to single integer fields, and one switch routes both reads and
 * writes. Gold and life changes emit RefreshGold or RefreshLife through EventMgr after the value
 * is changed. Play time builds up in the static playTime and is copied into the record when saved.
 */
using System.Collections.Generic;
using UnityEngine;
public class Common
{
	public enum GameType
	{
		KillMonster = 1,         //杀死怪物
		KillBoss,                //杀死Boss
		WeaponAttckBoss,         //武器攻击Boss
		TriggerTrap,			 //触发陷阱
		TreadBrick,				 //踩凹形砖
		CollectItem,			 //收集道具
		SendGift,				 //送礼物
		FindTree,				 //找树		
		Level,					 //过关
		Distance,				 //行进距离
	}

	public static string language = "fr";
	public static int levelGold = 0;              //奖励金币
	public static int levelLife = 0;
	public static int totalLevel = 24;
	public static int totalBossLevel = 4;
	
	#region 游戏内部过程判断
	public static int curLevel = 1;
    #endregion
    public static bool cartoonComplete;
	public static bool isPass;
	public static float playTime;
	public static float totalTime;        //通关总时间
	public static bool isStartTotalTime;  //游戏是否开始通关总时间
	public static bool isReturnHome;      //从关卡返回到主页
	public static bool isGamePass;        //游戏是否通关
	public static bool isDemonBossDeath;  //恶魔boss是否被杀死


	/// <summary>
	/// Resets only the static per-level counters; the levelGold field on the player record is not
	/// touched here.
	/// </summary>
	public static void InitCommonData()
	{
		levelGold = 0;
		levelLife = 0;
	}
	/// <summary>
	/// Ids are 1-based, so id 1 reads element 0; any language code other than zh, en or fr yields
	/// an empty string.
	/// </summary>
	public static string GetLanguageTextByID(int id)
	{
		if (language == "zh")
		{
			return Language_data.ch[id - 1];
		}
		else if (language == "en")
		{
			return Language_data.en[id - 1];
		}
		else if (language == "fr")
		{
			return Language_data.fr[id - 1];
		}
		return string.Empty;
	}

	#region 玩家属性数据
	/// <summary>
	/// Capacity is one more than the stored index, so liveIndex 0 gives a maximum of 1.
	/// </summary>
	public static int GetMaxLive()
	{
		return PlayerManager._PlayerData.liveIndex + 1;
	}
	public static float GetRecoveryLiveTime()
	{
		// With no lives left the interval is a fixed 2, whatever the upgrade level.
		if (PlayerManager._PlayerData.currentLive <= 0)
		{
			return 2;
		}
		else
		{
			// Clamps the upgrade index to the last column of the reward table; with 5 columns an
			// index of 7 reads column 4.
			int index = (PlayerManager._PlayerData.recoveryTimeIndex >= (Up_data.reward.GetLength(1) - 1) ? (Up_data.reward.GetLength(1) - 1) : PlayerManager._PlayerData.recoveryTimeIndex);
			return Up_data.reward[1, index];
		}
	}

	public delegate void SetDictionaryDataDelegate(List<ItemData> list, int key, int value);
	/// <summary>
	/// Reading a missing key inserts it with 0, so this call changes the dictionary.
	/// </summary>
	public static int GetDictionaryData(Dictionary<int, int> dic, int key)
	{
		if (!dic.ContainsKey(key))
			dic[key] = 0;
		return dic[key];
	}
	/// <summary>
	/// Overwrites the count of the first entry with this id, or appends a new entry when none
	/// exists.
	/// </summary>
	public static void SetListData(List<ItemData> list, int key, int value)
	{
		int index = FindDataIndex(list, key);
		if (index >= 0)
		{
			list[index].number = value;
        }
		else
		{
			list.Add(new ItemData(key, value));
		}
	}
	/// <summary>
	/// Same lookup as SetListData but accumulates; a missing id starts at the given value.
	/// </summary>
	public static void AddListData(List<ItemData> list, int key, int value)
	{
		int index = FindDataIndex(list, key);
		if (index >= 0)
		{
			list[index].number += value;
		}
		else
		{
			list.Add(new ItemData(key, value));
		}
	}
	public static int GetPlayerData(int type,int id)
	{
		return GetPlayerData((GameType)type, id);
	}
	/// <summary>
	/// List-backed types are looked up by id; the others ignore id and return their single counter.
	/// An unknown type logs an error and returns 0.
	/// </summary>
	public static int GetPlayerData(GameType type,int id)
	{
		switch (type)
		{
			case GameType.KillMonster: return GetListDataByID(PlayerManager._PlayerData.enemyList,id); 
			case GameType.KillBoss: return GetListDataByID(PlayerManager._PlayerData.bossList,id);
			case GameType.WeaponAttckBoss: return GetListDataByID(PlayerManager._PlayerData.weaponList,id);
			case GameType.TriggerTrap: return GetListDataByID(PlayerManager._PlayerData.trapList,id);
			case GameType.TreadBrick: return PlayerManager._PlayerData.treadBrick;
			case GameType.CollectItem: return GetListDataByID(PlayerManager._PlayerData.itemList,id);
			case GameType.SendGift: return PlayerManager._PlayerData.sendGift;
			case GameType.FindTree:return PlayerManager._PlayerData.foundTreeNum;
			case GameType.Level: return PlayerManager._PlayerData.level; 
			case GameType.Distance: return PlayerManager._PlayerData.distance;  
			default:Debug.LogError("out of type !!!");break;

		}
		return 0;
	}

	/// <summary>
	/// First match wins; an absent id counts as 0 without adding an entry.
	/// </summary>
	public static int GetListDataByID(List<ItemData> list, int id)
	{
		foreach(var a in list)
		{
			if (id == a.id)
			{
				return a.number;
			}
		}
		return 0;
	}
	public static int FindDataIndex(List<ItemData> list, int id)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].id == id)
			{
				return i;
			}
		}
		return -1;
	}
	public static void SetPlayerData(SetDictionaryDataDelegate Func, GameType type, int id, int value)
	{
		// Delegate equality tells whether the caller passed AddListData; flag 1 keeps the old
		// value for scalar fields and flag 0 discards it. With treadBrick at 3 and value 2, adding
		// gives 3*1+2=5 while setting gives 3*0+2=2.
		int flag = (Func == AddListData) ? 1 : 0;
		switch (type)
		{
			case GameType.KillMonster: Func(PlayerManager._PlayerData.enemyList, id, value); break;
			case GameType.KillBoss: Func(PlayerManager._PlayerData.bossList, id, value); break;
			case GameType.WeaponAttckBoss: Func(PlayerManager._PlayerData.weaponList, id, value); break;
			case GameType.TriggerTrap: Func(PlayerManager._PlayerData.trapList, id, value); break;
			case GameType.TreadBrick: PlayerManager._PlayerData.treadBrick = PlayerManager._PlayerData.treadBrick * flag + value; break;
			case GameType.CollectItem: Func(PlayerManager._PlayerData.itemList, id, value); break;
			case GameType.SendGift: PlayerManager._PlayerData.sendGift = PlayerManager._PlayerData.sendGift * flag + value; break;
			case GameType.FindTree: PlayerManager._PlayerData.foundTreeNum = PlayerManager._PlayerData.foundTreeNum * flag + value; break;
			case GameType.Level: PlayerManager._PlayerData.level = PlayerManager._PlayerData.level * flag + value; break;
			case GameType.Distance: PlayerManager._PlayerData.distance = PlayerManager._PlayerData.distance * flag + value; break;
			default: Debug.LogError("out of type !!!"); break;
		}
	}
	public static void SetPlayerData(GameType type, int id = 0, int value = 1)
	{
		SetPlayerData(SetListData, type, id, value);
	}
	public static void AddPlayerData(GameType type, int id = 0, int value = 1)
	{
		SetPlayerData(AddListData, type, id, value);
	}

	public static int GetPlayerGold()
	{
		return PlayerManager._PlayerData.Gold;
	}
	public static void SetPlayerGold(int value)
	{
		PlayerManager._PlayerData.Gold = value;
		EventMgr.Instance.EmitEvent(EventTypeID.RefreshGold);
	}
	public static void AddPlayerGold(int value)
	{
		PlayerManager._PlayerData.Gold += value;
		// A negative value can push the balance below zero, so it is floored at 0 before listeners
		// refresh.
		if (PlayerManager._PlayerData.Gold <= 0)
			PlayerManager._PlayerData.Gold = 0;
		EventMgr.Instance.EmitEvent(EventTypeID.RefreshGold);
	}
	public static void SubPlayerGold(int value)
	{
		PlayerManager._PlayerData.Gold -= value;
		EventMgr.Instance.EmitEvent(EventTypeID.RefreshGold);
	}

	/// <summary>
	/// Credits the same amount to both levelGold and nodeGold on the player record.
	/// </summary>
	public static void AddLevelGold(int value = 1)
	{
		PlayerManager._PlayerData.levelGold += value;

		PlayerManager._PlayerData.nodeGold += value;

		EventMgr.Instance.EmitEvent(EventTypeID.RefreshGold);
	}

	public static int getLevelGold()
	{
		return PlayerManager._PlayerData.levelGold;
	}

	/// <summary>
	/// Sums the stored balance and the gold collected in the level.
	/// </summary>
	public static int getGold()
	{
		return PlayerManager._PlayerData.Gold + PlayerManager._PlayerData.levelGold;
	}
	public static int GetPlayerLive()
	{
		return PlayerManager._PlayerData.currentLive;
	}

	public static void AddPlayerLive(int value)
	{
		PlayerManager._PlayerData.currentLive += value;
		EventMgr.Instance.EmitEvent(EventTypeID.RefreshLife);
	}

	/// <summary>
	/// Uses the static levelLife counter, not the player record, so InitCommonData clears it.
	/// </summary>
	public static void AddLevelLife(int value = 1)
	{
		levelLife += value;

		EventMgr.Instance.EmitEvent(EventTypeID.RefreshLife);
	}

	public static int getLevelLife()
	{
		return levelLife;
	}

    #endregion


    #region 过关时间计算
    public static void ResetPlayTime()
    {
        playTime = 0;
        PlayerManager._PlayerData.playLevelTime = 0;
        PlayerManager.SavePlayer();
    }

    public static void SavePlayTime()
    {
        // The cast truncates fractional seconds, so 12.9 is stored as 12; SavePlayer then persists
        // the record.
        PlayerManager._PlayerData.playLevelTime = (int)playTime;
        PlayerManager.SavePlayer();
        Debug.Log("----- playLevelTime ----- " + PlayerManager._PlayerData.playLevelTime);
    }
    #endregion
}
