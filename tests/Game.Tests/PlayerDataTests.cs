/*
 * These tests cover player save data through PlayerManager and Common's helpers: the defaults of a
 * new player, InitPlayer reusing a loaded instance, and SavePlayer followed by a forced reload
 * restoring gold, level gold, flags and counters. They also check how counters accumulate or are
 * overwritten, how gold changes move totals and raise RefreshGold, how text lookups behave per
 * language, and how recovery time is read from the upgrade table.
 */
using System.Linq;
using Xunit;

public class PlayerDataTests
{
    [Fact]
    public void NewPlayerAndSaveRoundTrip()
    {
        TestWorld.Reset();
        PlayerManager.InitPlayer();
        var p = PlayerManager._PlayerData;
        Assert.Equal(3, Common.GetMaxLive());
        // A new player starts with 3 lives, attackIndex 1 and zeros for the recovery index, gold
        // and level position.
        Assert.Equal((3, 1, 0, 0, 0), (p.currentLive, p.attackIndex, p.recoveryTimeIndex, p.Gold, p.levelPosIndex));
        Assert.True(p.isMusicOpen && p.isSoundOpen && p.isShakeOpen && !p.isNeedSave);
        Assert.Empty(p.enemyList);
        p.levelGold = 7;
        // Data is already loaded, so this call keeps the same object, and the levelGold of 7 set
        // on it stays in memory until the save.
        PlayerManager.InitPlayer();
        Assert.Same(p, PlayerManager._PlayerData);
        p.Gold = 42;
        p.isMusicOpen = false;
        Common.AddPlayerData(Common.GameType.KillMonster, 2, 3);
        PlayerManager.SavePlayer();
        // Clearing the cache makes InitPlayer build a new object from saved data, which NotSame
        // confirms.
        PlayerManager._PlayerData = null;
        PlayerManager.InitPlayer();
        Assert.NotSame(p, PlayerManager._PlayerData);
        Assert.Equal(42, Common.GetPlayerGold());
        Assert.Equal(7, Common.getLevelGold());
        Assert.False(PlayerManager._PlayerData.isMusicOpen);
        Assert.Equal(3, Common.GetPlayerData(Common.GameType.KillMonster, 2));
    }

    [Fact]
    public void AddAndSetCounters()
    {
        TestWorld.Reset();
        PlayerManager.InitPlayer();
        // AddPlayerData accumulates per type and index: 2 + 3 gives 5 for CollectItem 1.
        Common.AddPlayerData(Common.GameType.CollectItem, 1, 2);
        Common.AddPlayerData(Common.GameType.CollectItem, 1, 3);
        // With no index or amount given, 1 is added at index 0, and adding 2 more makes 3.
        Common.AddPlayerData(Common.GameType.TreadBrick);
        Common.AddPlayerData(Common.GameType.TreadBrick, 0, 2);
        Assert.Equal(5, Common.GetPlayerData(Common.GameType.CollectItem, 1));
        Assert.Equal(3, Common.GetPlayerData((int)Common.GameType.TreadBrick, 0));
        // SetPlayerData overwrites the stored value, and an index never written reads 0.
        Common.SetPlayerData(Common.GameType.CollectItem, 1, 7);
        Common.SetPlayerData(Common.GameType.TreadBrick, 0, 4);
        Assert.Equal(7, Common.GetPlayerData((int)Common.GameType.CollectItem, 1));
        Assert.Equal(4, Common.GetPlayerData(Common.GameType.TreadBrick, 0));
        Assert.Equal(0, Common.GetPlayerData(Common.GameType.CollectItem, 2));
    }

    /// <summary>
    /// Traces gold arithmetic and counts RefreshGold events, one for each of the four changes.
    /// </summary>
    [Fact]
    public void GoldChangesEmitRefreshGold()
    {
        TestWorld.Reset();
        PlayerManager.InitPlayer();
        int calls = 0;
        EventMgr.Instance.RegisterEvent(EventTypeID.RefreshGold, () => calls++);
        Common.AddPlayerGold(10);
        // 10 - 30 ends at 0, not -20, so adding a negative amount stops at zero.
        Common.AddPlayerGold(-30);
        Assert.Equal(0, Common.GetPlayerGold());
        // SubPlayerGold does not stop at zero: 0 - 5 gives -5.
        Common.SubPlayerGold(5);
        Assert.Equal(-5, Common.GetPlayerGold());
        Common.AddLevelGold(8);
        // getGold adds player and level gold: -5 + 8 = 3.
        Assert.Equal(3, Common.getGold());
        Assert.Equal(4, calls);
    }

    [Fact]
    public void TextsInEachLanguage()
    {
        TestWorld.Reset();
        // Every title, description and monster-name id from the data tables is gathered and must
        // resolve to non-empty text in each supported language.
        var ids = Task_data.taskTittle.Concat(Task_data.taskDes).Concat(Up_data.taskTittle).Concat(Up_data.taskDes)
            .Concat(Monster_data.NameId).Concat(MonsterBoss_data.NameId);
        foreach (var lang in new[] { "zh", "en", "fr" })
        {
            Common.language = lang;
            Assert.All(ids, id => Assert.NotEmpty(Common.GetLanguageTextByID(id)));
        }
        int snowman = Monster_data.NameId[3];
        Common.language = "zh";
        Assert.Equal("雪人", Common.GetLanguageTextByID(snowman));
        Common.language = "en";
        Assert.Equal("Snowman", Common.GetLanguageTextByID(snowman));
        Common.language = "fr";
        Assert.Equal("Bonhomme de neige", Common.GetLanguageTextByID(snowman));
        Common.language = "de";
        // A language code without texts gives an empty string, not an exception.
        Assert.Equal(string.Empty, Common.GetLanguageTextByID(snowman));
    }

    [Fact]
    public void RecoveryTimeFromTable()
    {
        TestWorld.Reset();
        PlayerManager.InitPlayer();
        // Row 1 of Up_data.reward is indexed by recoveryTimeIndex.
        Assert.Equal(Up_data.reward[1, 0], Common.GetRecoveryLiveTime());
        PlayerManager._PlayerData.recoveryTimeIndex = 1;
        Assert.Equal(Up_data.reward[1, 1], Common.GetRecoveryLiveTime());
        Assert.True(Up_data.reward[1, 1] < Up_data.reward[1, 0]);
        PlayerManager._PlayerData.recoveryTimeIndex = 9;
        // An index past the last column, here 9, yields the last column's value.
        Assert.Equal(Up_data.reward[1, Up_data.reward.GetLength(1) - 1], Common.GetRecoveryLiveTime());
        PlayerManager._PlayerData.currentLive = 0;
        // With no lives left, the result is 2 whatever the index.
        Assert.Equal(2f, Common.GetRecoveryLiveTime());
    }
}
