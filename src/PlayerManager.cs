using System.IO;
using UnityEngine;
using Tools;

public class PlayerManager
{
    public static PlayerData _PlayerData;

    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "player.dat"); }
    }

    /// <summary>
    /// Loads the save once; data already in memory (e.g. the gold of a level in progress) is kept.
    /// </summary>
    public static void InitPlayer()
    {
        if (_PlayerData != null)
            return;
        _PlayerData = SerializHelp.DeserializeFileToObj<PlayerData>(SavePath);
        if (_PlayerData == null)
        {
            Debug.Log("No save, new player");
            _PlayerData = new PlayerData();
        }
    }

    public static void SavePlayer()
    {
        SerializHelp.SerializeFile(_PlayerData, SavePath);
    }
}
