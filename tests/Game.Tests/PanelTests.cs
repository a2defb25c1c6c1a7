/*
 * These tests drive the game's UI panels inside the scripted Host. HomeScene puts the home and
 * level-select panels from Resources prefabs under a UIRoot, and each PanelTests case resets
 * TestWorld, loads or builds the UI, clicks through Host, steps or runs time, then checks text,
 * sprite names, active children and saved player data. The helpers resolve every path below UIRoot
 * with GameObject.Find, which returns null for inactive or destroyed objects, so a null lookup
 * stands for a hidden or closed panel. Reload discards the cached player data, so the checks that
 * follow read what was saved rather than what is in memory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The Home scene: UIRoot with LoadSceneHelper, homeUI and a hidden selectLevelUI.</summary>
static class HomeScene
{
    /// <summary>
    /// Builds the Home scene's content; HomeScene.Load registers it as the scene factory, and it is
    /// also registered directly where a test wants Home to load later.
    /// </summary>
    public static void Build()
    {
        var root = new GameObject("UIRoot");
        // The LoadSceneHelper type is looked up by name in the assembly that holds HomeUI and is
        // added as a component of the root.
        root.AddComponent(typeof(HomeUI).Assembly.GetType("LoadSceneHelper"));
        // Instantiate appends "(Clone)" to names, so each copy is renamed to the bare prefab name,
        // which is what paths such as "homeUI/btnJump" expect.
        foreach (var name in new[] { "homeUI", "selectLevelUI" })
            Object.Instantiate(Resources.Load<GameObject>("UI/" + name), root.transform).name = name;
        // The level-select panel starts inactive, so GameObject.Find cannot reach it and
        // Go("selectLevelUI/...") returns null until the home panel shows it.
        root.transform.Find("selectLevelUI").gameObject.SetActive(false);
    }

    public static void Load()
    {
        Host.Scenes["Home"] = Build;
        SceneManager.LoadScene("Home");
        // LoadScene takes effect on a later frame, so one step makes the built panels exist before
        // the caller looks them up.
        Host.Step();
    }
}

public class PanelTests
{
    /// <summary>
    /// Any path must begin below UIRoot, and a null result covers missing, inactive and destroyed
    /// objects alike.
    /// </summary>
    static GameObject Go(string path) => GameObject.Find("UIRoot/" + path);
    static void Click(string path) => Host.Click(Go(path));
    static string Txt(string path) => Go(path).GetComponent<Text>().text;
    static string Spr(string path) => Go(path).GetComponent<Image>().sprite.name;
    static (string, string, string) Look(string row) => (Spr(row + "/bg"), Spr(row + "/iconBg"), Spr(row + "/icon"));
    /// <summary>
    /// Counts only direct children whose own active flag is set, so a child under an inactive
    /// parent still counts.
    /// </summary>
    static int Shown(string path) => Go(path).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    static void Reload()
    {
        // Nulling the cache forces a reload, because InitPlayer keeps an existing instance
        // (PlayerDataTests asserts Assert.Same after a second call).
        PlayerManager._PlayerData = null;
        PlayerManager.InitPlayer();
    }

    /// <summary>
    /// Steps until the jump button appears (at most 60 steps), logging the progress label on each
    /// step, then checks that Main loads only after the button is clicked.
    /// </summary>
    [Fact]
    public void StartClimbsToJumpIntoMain()
    {
        TestWorld.Reset();
        Host.Scenes["Main"] = () => new GameObject("main");
        HomeScene.Load();
        var seen = new List<int>();
        // The `!Go(...)` test uses Unity's bool conversion on objects, which is false for both
        // null and destroyed objects.
        for (int i = 0; i < 60 && !Go("homeUI/btnJump"); i++)
        {
            Host.Step();
            seen.Add(int.Parse(Txt("homeUI/progressText")));
        }
        // Comparing the list with a sorted copy of itself checks that progress never goes down,
        // for example 0, 40, 40, 100.
        Assert.Equal(seen.OrderBy(v => v), seen);
        Assert.Contains(seen, v => v > 0 && v < 100);
        Assert.Equal(100, seen.Last());
        Host.Run(0.5f);
        // The Main factory creates "main" only when that scene is loaded, so its absence shows
        // that reaching 100 alone does not switch scenes.
        Assert.Null(GameObject.Find("main"));
        Click("homeUI/btnJump");
        Host.Step();
        Assert.NotNull(GameObject.Find("main"));
        // Loading Main replaces the Home scene, so the whole UIRoot is gone.
        Assert.Null(GameObject.Find("UIRoot"));
    }

    [Fact]
    public void SelectLevelStartsChosenLevel()
    {
        TestWorld.Reset();
        Host.Scenes["Main"] = () => new GameObject("main");
        // A non-zero levelNode is set beforehand, so the 0 asserted after picking a level shows
        // that the choice resets it.
        PlayerManager._PlayerData.levelNode = 3;
        HomeScene.Load();
        Click("homeUI/btnSelectLevel");
        var content = Go("selectLevelUI/content").transform;
        // The list holds exactly 24 children, labelled "1" to "24" in order.
        Assert.Equal(Enumerable.Range(1, 24).Select(i => "" + i), content.Cast<Transform>().Select(t => t.Find("Text").GetComponent<Text>().text));
        Click("selectLevelUI/btnBack");
        // Back makes the panel unreachable by Find, whether it was hidden or destroyed.
        Assert.Null(Go("selectLevelUI"));
        Click("homeUI/btnSelectLevel");
        Host.Step();
        // Child index 6 is the button labelled "7", and the asserted levelPosIndex is also 6, so
        // the stored index equals the child index, not the label.
        Host.Click(Go("selectLevelUI/content").transform.GetChild(6).gameObject);
        Assert.Equal((6, 0), (PlayerManager._PlayerData.levelPosIndex, PlayerManager._PlayerData.levelNode));
        Host.Run(0.5f);
        Assert.NotNull(GameObject.Find("main"));
    }

    /// <summary>
    /// Sound is switched off before loading, so the panel's starting sprites and audio mutes are
    /// checked against saved flags that are not all equal.
    /// </summary>
    [Fact]
    public void SettingsFlipSavedFlagsSpritesAndSound()
    {
        TestWorld.Reset();
        PlayerManager._PlayerData.isSoundOpen = false;
        HomeScene.Load();
        Click("homeUI/btnSet");
        var src = MusicManager.Instance.GetComponents<AudioSource>();
        // AudioSource 0 follows the music flag and 1 follows the sound flag: music is on and
        // unmuted, while sound is off and muted.
        Assert.Equal((false, true), (src[0].mute, src[1].mute));
        // Sprite suffix 1 marks on and 2 marks off, so music and shake show 1 and sound shows 2;
        // after one click on each button, every suffix flips.
        Assert.Equal(("music1", "sound2", "shake1"), (Spr("setUI/btnMusic"), Spr("setUI/btnSound"), Spr("setUI/btnShake")));
        foreach (var b in new[] { "btnMusic", "btnSound", "btnShake" })
            Click("setUI/" + b);
        Assert.Equal(("music2", "sound1", "shake2"), (Spr("setUI/btnMusic"), Spr("setUI/btnSound"), Spr("setUI/btnShake")));
        Assert.Equal((true, false), (src[0].mute, src[1].mute));
        // After the reload, the flags read false, true, false, which shows each click was saved
        // and not only drawn.
        Reload();
        var p = PlayerManager._PlayerData;
        Assert.Equal((false, true, false), (p.isMusicOpen, p.isSoundOpen, p.isShakeOpen));
        Click("setUI/btnMusic");
        Assert.Equal("music1", Spr("setUI/btnMusic"));
        // Turning music back on restarts a looping, unmuted clip on source 0.
        Assert.True(!src[0].mute && src[0].isPlaying && src[0].loop);
        Assert.Equal("bgm2_interface", src[0].clip.name);
        Click("setUI/btnBack");
        Assert.Null(Go("setUI"));
    }

    /// <summary>
    /// Three counters are recorded before the task panel opens: KillMonster types 1 and 2 add 3 and
    /// 2, and KillBoss adds the default amount.
    /// </summary>
    [Fact]
    public void TasksShowProgressAndRowStates()
    {
        TestWorld.Reset();
        Common.AddPlayerData(Common.GameType.KillMonster, 1, 3);
        Common.AddPlayerData(Common.GameType.KillMonster, 2, 2);
        Common.AddPlayerData(Common.GameType.KillBoss, 1);
        HomeScene.Load();
        Click("homeUI/btnTask");
        Assert.Equal("1/17", Txt("taskUI/progressText"));
        Assert.Equal(20f, ((RectTransform)Go("taskUI/bar").transform).sizeDelta.x, 3);
        string row = "taskUI/taskList/Viewport/Content/";
        Assert.Equal(15, Go(row).transform.childCount);
        // The "5/20" in row 0 matches the 3 + 2 KillMonster counts added at the start of the test.
        Assert.Equal(("Chasse : Démon", "Vaincre 20 ennemis", "5/20"), (Txt(row + "0/tittleText"), Txt(row + "0/desText"), Txt(row + "0/progressText")));
        Assert.Equal(("itemBg1", "circle2", "cup2"), Look(row + "0"));
        Assert.Equal(("itemBg1", "circle1", "cup1"), Look(row + "1"));
        // Rows 0 and 1 use itemBg1 while row 5 uses itemBg2, and row 5 shows a stateIcon instead
        // of a progress label.
        Assert.Equal(("itemBg2", "circle3", "cup3"), Look(row + "5"));
        Assert.Equal((false, true, false), (Go(row + "0/stateIcon") != null, Go(row + "5/stateIcon") != null, Go(row + "5/progressText") != null));
    }

    [Fact]
    public void NotepadOpensStoryAndSkipCloses()
    {
        TestWorld.Reset();
        PlayerManager._PlayerData.level = 12;
        HomeScene.Load();
        Host.Step();
        Click("homeUI/btnNotepad");
        // With level 12 saved, the story panel shows 3 unlocked entries and 2 locked ones.
        Assert.Equal((3, 2), (Shown("homeUI/plotCanvas/unlock"), Shown("homeUI/plotCanvas/lock")));
        Host.Run(0.9f);
        // The skip button is still absent at 0.9 s and present by 1.1 s, so its delay falls
        // between the two.
        Assert.Null(Go("homeUI/plotCanvas/btnSkip"));
        Host.Run(0.2f);
        Click("homeUI/plotCanvas/btnSkip");
        Assert.Null(Go("homeUI/plotCanvas"));
    }

    /// <summary>
    /// The gift panel is shown without any scene, and time is checked as frozen while it is open,
    /// both when it closes by sending and when it closes by Back.
    /// </summary>
    [Fact]
    public void GiftPanelSendsAndFreezesTime()
    {
        TestWorld.Reset();
        // A bare UIRoot is enough for Go's paths once ShowUI has added the panel.
        new GameObject("UIRoot");
        UIPanelManager.ShowUI(UiId.GiftUI);
        string c = "giftUI/giftList/Viewport/Content/";
        // Each row's number and percent labels are joined, so three rows give "1 100%", "2 60%",
        // "3 40%".
        Assert.Equal(new[] { "1 100%", "2 60%", "3 40%" }, new[] { 0, 1, 2 }.Select(i => Txt(c + i + "/numberText") + " " + Txt(c + i + "/percentText")));
        Assert.Equal(0, Time.timeScale);
        Click(c + "1/btnSend");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Go("giftUI"));
        Reload();
        // After a send from row index 1 and a reload, the saved sendGift field reads 1.
        Assert.Equal(1, PlayerManager._PlayerData.sendGift);
        UIPanelManager.ShowUI(UiId.GiftUI);
        Assert.Equal(0, Time.timeScale);
        Click("giftUI/btnBack");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(Go("giftUI"));
    }

    [Fact]
    public void NoticeShowsTextAndCloses()
    {
        TestWorld.Reset();
        new GameObject("UIRoot");
        // The field is set on the loaded prefab asset itself, not on a clone, so both panels shown
        // in the loop carry "Hi".
        Resources.Load<GameObject>("UI/noticeUI").GetComponent<NoticeUI>().m_text = "Hi";
        foreach (var b in new[] { "btnClose", "btnOK" })
        {
            UIPanelManager.ShowUI(UiId.NoticeUI);
            Assert.Equal("Hi", Txt("noticeUI/text"));
            Click("noticeUI/" + b);
            Assert.Null(Go("noticeUI"));
        }
    }

    /// <summary>
    /// Home is registered but not loaded, so homeUI can appear only when the lose panel's home
    /// button loads it.
    /// </summary>
    [Fact]
    public void LoseButtonsWaitForOverThenHomeLoadsHome()
    {
        TestWorld.Reset();
        Host.Scenes["Home"] = HomeScene.Build;
        var ui = Object.Instantiate(Resources.Load<GameObject>("UI/loseUI"), new GameObject("UIRoot").transform);
        ui.name = "loseUI";
        ui.GetComponent<LoseUI>().OnShow(120);
        // Right after OnShow the score label is not reachable, which means the result content is
        // not shown yet.
        Assert.Null(Go("loseUI/scoreText"));
        Host.Run(0.25f);
        Assert.Equal(("120", "0"), (Txt("loseUI/scoreText"), Txt("loseUI/bestText")));
        Click("loseUI/btnHome");
        Host.Step();
        // A click at 0.25 s does nothing; the same click after another 0.8 s loads Home.
        Assert.Null(Go("homeUI"));
        Host.Run(0.8f);
        Click("loseUI/btnHome");
        Host.Step();
        Assert.NotNull(Go("homeUI"));
    }
}
