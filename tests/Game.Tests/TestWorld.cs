/*
 * Puts the shared static engine and game state back to fixed starting values before each test; the
 * assembly disables test parallelization since every test uses that one static world.
 */
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine's world is static: each test starts from here.</summary>
static class TestWorld
{
    public static void Reset()
    {
        Host.Reset();
        Host.Scenes.Clear();
        // Each reset points persistent data at a fresh GUID-named temp folder, so saved data does
        // not carry over between tests.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH",
            Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        PlayerManager._PlayerData = null;
        EventMgr._instance = null;
        RoleControl.Instance = RoleControl._instance = null;
        Common.language = "fr";
        Common.levelGold = Common.levelLife = 0;
        Common.curLevel = 1;
        Common.cartoonComplete = Common.isPass = Common.isStartTotalTime = false;
        Common.isReturnHome = Common.isGamePass = Common.isDemonBossDeath = false;
        Common.playTime = Common.totalTime = 0;
        PlayerManager.InitPlayer();
    }
}
