/*
 * Drives the Main scene through the test host and checks the level flow as the UI tree shows it:
 * the opening wipe and level banner, winning with its progress and settlement panels, losing with
 * its freeze and replay, pausing, the energy bar and the upgrade shop. The helpers look UI nodes
 * up by path under UIRoot, click them through Host and move simulated time on with Host.Run and
 * Host.Step. Each test starts from TestWorld.Reset and sets player data before Level builds the
 * scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests
{
    static Transform UI(string path) => GameObject.Find("UIRoot").transform.Find(path);
    /// <summary>
    /// Checks activeSelf only, so a node under a hidden parent still counts as shown; a path that
    /// finds nothing gives false rather than throwing.
    /// </summary>
    static bool Shown(string path) => UI(path) != null && UI(path).gameObject.activeSelf;
    static string Txt(string path) => UI(path).GetComponent<Text>().text;
    static void Click(string path) => Host.Click(UI(path).gameObject);
    static void Tap() => Click("normalMenuUI/touchBtn");
    /// <summary>
    /// Sprite names of a panel's heart children in child order; with three full lives it is three
    /// heart1, and after one hit the last becomes heart2.
    /// </summary>
    static string[] Hearts(string panel) => UI(panel).Cast<Transform>().Where(t => t.name.StartsWith("heart")).Select(t => t.GetComponent<Image>().sprite.name).ToArray();

    // A Main scene with the menu and the opening wipe; the finishing line `goal` ahead of Santa Claus.
    static RoleControl Level(float goal = 50, float open = 2.5f, params string[] extra)
    {
        var rc = TestScenes.Main(new[] { "UI/normalMenuUI", "UI/interlude" }.Concat(extra).ToArray());
        GameObject.Find("FinishingLine").transform.position = new Vector3(0, 0.5f, goal);
        // Running open seconds lets the opening wipe finish before the test acts;
        // OpeningWipeThenLevelBanner passes 0.5 to catch the wipe still running.
        Host.Run(open);
        return rc;
    }

    static void Hit(GameObject role)
    {
        // An invisible trigger tagged monster sits on the role for 0.1 s and counts as a hit, then
        // is destroyed so it cannot hit again.
        var m = new GameObject("monster") { tag = "monster" };
        m.AddComponent<BoxCollider>().isTrigger = true;
        m.transform.position = role.transform.position;
        Host.Run(0.1f);
        Object.Destroy(m);
    }

    // Stars where the standing role is, picked up.
    static void Stars(int n)
    {
        for (int i = 0; i < n; i++)
            TestScenes.Add("prop/star", null).transform.position = RoleControl.Instance.standRole.transform.position;
        Host.Run(0.2f);
    }

    static string Row(int i, string child) => "upLevelUI/upLevelList/Viewport/Content/" + i + "/" + child;

    // Swap onto the finishing line, then the win panel's interlude button once its bar is full.
    static void Win(float bar)
    {
        Tap();
        Host.Step();
        Assert.True(Shown("normalWinUI"));
        // A click before the bar has filled must leave the panel up; only the second click, bar
        // seconds later, closes it.
        Click("normalWinUI/interludeBtn");
        Assert.True(Shown("normalWinUI"));
        Host.Run(bar);
        Click("normalWinUI/interludeBtn");
        Assert.False(Shown("normalWinUI"));
        Host.Run(1.3f);
    }

    [Fact]
    public void OpeningWipeThenLevelBanner()
    {
        TestWorld.Reset();
        PlayerManager._PlayerData.levelPosIndex = 13;
        var rc = Level(open: 0.5f);
        // Clicks stay blocked while the wipe runs; 0.8 s after the first tap they are allowed and
        // the banner is up.
        Assert.False(rc.isCanClick);
        Tap();
        Assert.Equal(Mover.ELK, rc.mover);
        Host.Run(0.8f);
        Assert.False(Shown("interlude"));
        Assert.True(rc.isCanClick);
        Assert.True(Shown("startUI"));
        Assert.Equal("3-2", Txt("startUI/levelText"));
        Host.Run(1f);
        Assert.False(Shown("startUI"));
    }

    [Theory]
    [InlineData(5)]
    [InlineData(23)]
    public void WinShowsProgressThenSettlementAndGoesOn(int index)
    {
        TestWorld.Reset();
        var data = PlayerManager._PlayerData;
        data.levelPosIndex = index;
        data.Gold = 10;
        data.levelGold = data.nodeGold = 7;
        var rc = Level(2.9f, 2.5f, "UI/cartoon_end");
        // Index 5 needs a 1.3 s bar and the last level 5.1 s before the button works.
        Win(index == 5 ? 1.3f : 5.1f);
        // Progress is the new level out of 24; index 23 is the last, so cartoon_end plays and no
        // settlement panel is built.
        Assert.Equal(index + 1 + "/24", Txt("normalWinUI/progressText"));
        Assert.Equal(index + 1, data.level);
        Assert.Equal(0, rc.rotateSpeed);
        if (index == 23)
        {
            Assert.True(Shown("cartoon_end"));
            Assert.Null(UI("winSettlementUI"));
            return;
        }
        Assert.False(UI("winSettlementUI/goOn").GetComponent<Button>().interactable);
        Host.Run(1f);
        Assert.Matches(@"^0:0:\d$", Txt("winSettlementUI/timeText"));
        // Stars 17 are the old Gold 10 plus levelGold 7; after goOn, Gold holds 17 and both level
        // and node gold are back to 0.
        Assert.Equal("17", Txt("winSettlementUI/starText"));
        Assert.Equal("Meilleur que 2% des joueurs", Txt("winSettlementUI/rankText"));
        Click("winSettlementUI/goOn");
        Assert.False(Shown("winSettlementUI"));
        Assert.True(Shown("interlude"));
        Assert.Equal((17, 0, 0), (data.Gold, data.levelGold, data.nodeGold));
        Host.Run(1.3f);
        Assert.False(Shown("interlude"));
        Assert.True(rc.isCanClick);
        Assert.Equal(200, rc.rotateSpeed);
        Assert.Equal("2-1", Txt("startUI/levelText"));
        Host.Run(1f);
        Assert.False(Shown("startUI"));
    }

    [Fact]
    public void LoseFreezesThenReplays()
    {
        TestWorld.Reset();
        var data = PlayerManager._PlayerData;
        data.currentLive = 1;
        data.levelGold = 5;
        data.isNeedSave = true;
        var rc = Level(5.9f);
        Tap();
        Hit(rc.elk);
        Assert.True(Shown("normalLoseUI"));
        // Time still runs when the lose panel appears; 1.1 s later the bar is 250 wide and
        // timeScale is 0.
        Assert.Equal(1, Time.timeScale);
        Host.Run(1.1f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(250, UI("normalLoseUI/bar").GetComponent<RectTransform>().sizeDelta.x);
        Click("normalLoseUI/interludeBtn");
        Assert.False(Shown("normalLoseUI"));
        Assert.True(Shown("interlude"));
        // The click starts the interlude but keeps levelGold, the save flag and time as they were
        // until it ends; 1.2 s later they are reset and a new RoleControl exists.
        Assert.Equal((5, true, 1f), (data.levelGold, data.isNeedSave, Time.timeScale));
        Host.Run(1.2f);
        Assert.Equal((0, false, 1f), (data.levelGold, data.isNeedSave, Time.timeScale));
        Assert.NotSame(rc, RoleControl.Instance);
        Host.Step();
        Assert.Equal(1, RoleControl.Instance.GetCurLife());

        // Leaving before the bar is full: the fill ends after the panel has gone and freezes nothing.
        rc = RoleControl.Instance;
        // 2.5 s waits out the new level's wipe; clicking out 0.5 s after the hit, before the 1.1 s
        // freeze, must leave timeScale at 1.
        Host.Run(2.5f);
        Tap();
        Hit(rc.elk);
        Host.Run(0.5f);
        Click("normalLoseUI/interludeBtn");
        Host.Run(1.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotSame(rc, RoleControl.Instance);
    }

    [Fact]
    public void PauseContinueReplayHome()
    {
        TestWorld.Reset();
        var data = PlayerManager._PlayerData;
        var rc = Level();
        void Pause(string button)
        {
            Click("normalMenuUI/pauseBtn");
            Assert.Equal(0, Time.timeScale);
            Assert.False(RoleControl.Instance.isCanClick);
            Host.Run(1.1f);
            Click("pauseUI/" + button);
            Assert.False(Shown("pauseUI"));
            Assert.Equal(1, Time.timeScale);
        }
        Click("normalMenuUI/pauseBtn");
        // Pause buttons do nothing for about a second: an early btnGo leaves the panel up, so the
        // Pause helper waits 1.1 s before each click.
        Click("pauseUI/btnGo");
        Assert.True(Shown("pauseUI"));
        Host.Run(1.1f);
        Click("pauseUI/btnGo");
        Assert.True(rc.isCanClick);
        Assert.Equal(200, rc.rotateSpeed);
        (data.levelGold, data.nodeGold, data.levelNode, data.playLevelTime) = (9, 4, 2, 30);
        Pause("btnReplay");
        Host.Step();
        // Replay zeroes levelGold, levelNode and playLevelTime and clears isNeedSave one frame
        // after the click.
        Assert.Equal((0, 0, 0, false), (data.levelGold, data.levelNode, data.playLevelTime, data.isNeedSave));
        Assert.NotSame(rc, RoleControl.Instance);
        Host.Run(2.5f);
        Stars(2);
        Assert.Equal(2, data.levelGold);
        int home = 0;
        // Loading Home is replaced by a counter so the test can see it was asked for exactly once.
        Host.Scenes["Home"] = () => home++;
        Pause("btnHome");
        Host.Step();
        Assert.Equal((0, true, 1), (data.levelGold, data.isNeedSave, home));
    }

    [Fact]
    public void EnergyRunsOutThenRecovers()
    {
        TestWorld.Reset();
        var rc = Level();
        var bar = UI("normalMenuUI/energyBar").GetComponent<RectTransform>();
        var tired = UI("frameUI/tired").gameObject;
        // Nine taps 0.2 s apart take the bar from 200 to 20, so each swap costs 20; the tenth
        // empties it and puts the role to sleep.
        for (int i = 0; i < 9; i++)
        {
            Tap();
            Host.Run(0.2f);
        }
        Assert.Equal(20, bar.sizeDelta.x, 3);
        Assert.False(tired.activeSelf);
        Tap();
        Assert.True(rc.isSleep);
        Assert.True(tired.activeSelf);
        // The role stays tired for between 5.9 and 6.1 s, then the bar is full again at 200; while
        // invincible a tap costs nothing.
        Host.Run(5.9f);
        Assert.True(tired.activeSelf);
        Host.Run(0.2f);
        Assert.False(tired.activeSelf);
        Assert.Equal(200, bar.sizeDelta.x);
        rc.setInvincible();
        Tap();
        Assert.Equal(200, bar.sizeDelta.x);
    }

    [Fact]
    public void ShopFromWinPanelBuysAndRefreshes()
    {
        TestWorld.Reset();
        var data = PlayerManager._PlayerData;
        data.Gold = 400;
        Level(2.9f);
        Win(0.3f);
        Host.Run(1f);
        Click("winSettlementUI/upGrade");
        Assert.Equal(0, Time.timeScale);
        bool On(int i) => UI(Row(i, "btnUp")).GetComponent<Button>().interactable;
        Assert.Equal(new[] { "300", "100", "150", "50" }, Enumerable.Range(0, 4).Select(i => Txt(Row(i, "starText"))));
        Assert.Equal(Common.GetLanguageTextByID(10), Txt(Row(0, "tittleText")));
        Assert.Equal(Common.GetLanguageTextByID(17), Txt(Row(3, "desText")));
        Assert.True(Shown(Row(0, "star2")) && !Shown(Row(0, "star3")));
        Assert.True(On(0) && On(2));
        // Buying row 0 for 300 of 400 gold leaves 100, raises liveIndex to 3 and currentLive to 4,
        // and of the four buttons only row 1 stays enabled.
        Click(Row(0, "btnUp"));
        Host.Step();
        Assert.Equal((100, 3, 4), (data.Gold, data.liveIndex, data.currentLive));
        Assert.Equal(new[] { false, true, false, false }, Enumerable.Range(0, 4).Select(On));
        Assert.Equal("100", Txt("upLevelUI/starText"));
        Assert.Equal(Enumerable.Repeat("heart1", 4), Hearts("upLevelUI"));
        Assert.Equal(Enumerable.Repeat("heart1", 4), Hearts("normalMenuUI"));
        Assert.Equal(0, Time.timeScale);
        Click("upLevelUI/btnBack");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("upLevelUI"));
    }

    [Fact]
    public void IceBarrierShopSellsAHeartThenMaxLife()
    {
        TestWorld.Reset();
        var data = PlayerManager._PlayerData;
        data.Gold = 500;
        var rc = Level();
        Hit(rc.SantaClaus);
        Host.Run(3f);
        Hit(rc.SantaClaus);
        // The barrier goes under the moving role's x and z, keeping its own height, so after the
        // next tap and 1.1 s the upgrade rows can be clicked.
        var ice = TestScenes.Add("prop/IceBarrier", GameObject.Find("Terrain").transform);
        var swinger = (rc.mover == Mover.ELK ? rc.elk : rc.SantaClaus).transform.position;
        ice.transform.position = new Vector3(swinger.x, ice.transform.position.y, swinger.z);
        Host.Step();
        Tap();
        Host.Run(1.1f);
        Click(Row(3, "btnUp"));
        Click(Row(0, "btnUp"));
        Host.Step();
        // Buying row 3 for 50, then row 0 for 300, takes Gold from 500 to 150 with no errors; four
        // heart slots show, the last as heart2.
        Assert.Empty(Host.Errors);
        Assert.Equal((150, 3, 5), (data.Gold, data.liveIndex, data.currentLive));
        Assert.Equal(new[] { "heart1", "heart1", "heart1", "heart2" }, Hearts("upLevelUI"));
    }

    [Fact]
    public void MenuRedrawsGoldAndHearts()
    {
        TestWorld.Reset();
        PlayerManager._PlayerData.Gold = 10;
        var rc = Level();
        Assert.Equal("10", Txt("normalMenuUI/goldText"));
        Assert.Equal(new[] { "heart1", "heart1", "heart1" }, Hearts("normalMenuUI"));
        Stars(1);
        // One star adds one gold, 10 to 11, and one hit on Santa turns the last heart to heart2.
        Assert.Equal("11", Txt("normalMenuUI/goldText"));
        Hit(rc.SantaClaus);
        Assert.Equal(new[] { "heart1", "heart1", "heart2" }, Hearts("normalMenuUI"));
    }
}
