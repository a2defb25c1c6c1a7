/*
 * These tests cover RoleControl in a live Main scene: the elk swinging around Santa Claus at a
 * fixed distance, taps swapping which character moves while curDis grows, blocked taps, attacks,
 * damage and invincibility from monster contact, wall bounces, pickups from monster deaths, sleep
 * and wake events, and monster detection near the pivot. Each test gets the role from Start, fakes
 * taps by emitting TouchScreen, advances with Host.Run or Host.Step, and builds monsters with
 * Monster so their own behaviour never runs.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoleTests
{
    static void Tap() => EventMgr.Instance.EmitEvent(EventTypeID.TouchScreen);
    /// <summary>
    /// Transform.Find also returns inactive children, so activeSelf can be checked on hidden
    /// frames.
    /// </summary>
    static Transform Frame(string name) => GameObject.Find("frameUI").transform.Find(name);
    /// <summary>
    /// Distance in the x–z plane only, ignoring height.
    /// </summary>
    static float Dis(GameObject a, GameObject b) => Vector2.Distance(new Vector2(a.transform.position.x, a.transform.position.z), new Vector2(b.transform.position.x, b.transform.position.z));

    /// <summary>
    /// Host.Log is routed into the returned list before the scene starts, so sound and vibration
    /// log lines are captured.
    /// </summary>
    static List<string> Start(out RoleControl rc)
    {
        var log = new List<string>();
        Host.Log = log.Add;
        rc = TestScenes.Main();
        Host.Step();
        return log;
    }

    // Test-only monster: Demon's Start wants a blood strip prefab from another area, so it stays disabled.
    static Demon Monster(Vector3 pos, int hp = 3)
    {
        // The monster tag, layer 8 and a trigger collider are what the role's attack and contact
        // checks react to in these tests.
        var go = new GameObject("Demon") { tag = "monster", layer = 8 };
        go.transform.position = pos;
        go.AddComponent<BoxCollider>().isTrigger = true;
        var d = go.AddComponent<Demon>();
        d.enabled = false;
        d.skeletonAni = go.AddComponent<SkeletonAnimation>();
        d.healthPoint = hp;
        d.BloodStrip = new GameObject("HpSlider");
        // The slider's maximum matches the starting health.
        d.BloodStrip.AddComponent<Slider>().maxValue = hp;
        return d;
    }

    /// <summary>
    /// Traces one swap in detail, then three more, counting a CostEnergy event for each tap.
    /// </summary>
    [Fact]
    public void SwingAndSwap()
    {
        TestWorld.Reset();
        var log = Start(out var rc);
        int costs = 0;
        EventMgr.Instance.RegisterEvent(EventTypeID.CostEnergy, () => costs++);
        var start = rc.elk.transform.position;
        Host.Run(0.3f);
        Assert.NotEqual(start, rc.elk.transform.position);
        // While swinging, the elk stays 3 units from Santa Claus on the x–z plane.
        Assert.Equal(3f, Dis(rc.elk, rc.SantaClaus), 3);
        Tap();
        Host.Step();
        Assert.Equal(Mover.SANTACLAUS, rc.mover);
        // After the first swap Santa Claus moves, rotateDir is 1, and each character's skeleton
        // uses its moving or standing asset.
        Assert.Equal(1, rc.rotateDir);
        Assert.Same(rc.santaClausMovedAni, rc.SantaClausSkeleton.skeletonDataAsset);
        Assert.Equal("run", rc.SantaClausSkeleton.AnimationState.GetCurrent(0).Animation.Name);
        Assert.Same(rc.elkStandAni, rc.ElkSkeleton.skeletonDataAsset);
        Assert.Equal("stand", rc.ElkSkeleton.AnimationState.GetCurrent(0).Animation.Name);
        Assert.Contains("Sound: handover", log);
        Assert.NotNull(GameObject.Find("Terrain/footprint1(Clone)"));
        Assert.True(GameObject.Find("Terrain/dianjian(Clone)").transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(1, costs);
        var elkPos = rc.elk.transform.position;
        Host.Run(0.3f);
        // The elk is now the pivot and does not move.
        Assert.Equal(elkPos, rc.elk.transform.position);
        for (int i = 0; i < 3; i++)
        {
            Host.Run(0.6f);
            Tap();
        }
        Host.Run(0.1f);
        // After four swaps, 0.6 s apart, curDis has grown from 3 to 3.63, and the measured
        // distance matches.
        Assert.Equal(3.63f, rc.curDis, 3);
        Assert.Equal(3.63f, Dis(rc.elk, rc.SantaClaus), 3);
        Assert.Equal(4, costs);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BlockedTapFadesForbidMarker()
    {
        TestWorld.Reset();
        Start(out var rc);
        // With the ground hidden there is nothing to land on, so the tap is refused and the forbid
        // marker appears instead.
        GameObject.Find("Terrain/Ground").SetActive(false);
        Tap();
        Assert.Equal(Mover.ELK, rc.mover);
        var marker = rc.elkForbidTra.GetComponent<SpriteRenderer>();
        Assert.True(marker.gameObject.activeSelf);
        Host.Run(0.5f);
        // The marker is partly faded at 0.5 s; by 1.2 s it is hidden with alpha reset to 1, ready
        // for the next refusal.
        Assert.InRange(marker.color.a, 0.1f, 0.99f);
        Host.Run(0.7f);
        Assert.False(marker.gameObject.activeSelf);
        Assert.Equal(1f, marker.color.a);
    }

    [Fact]
    public void TapAttacksMonsterInRange()
    {
        TestWorld.Reset();
        var log = Start(out var rc);
        // With attackIndex 2, one attack takes the monster from 3 health to 1.
        PlayerManager._PlayerData.attackIndex = 2;
        var demon = Monster(new Vector3(1.5f, 0.5f, 0));
        Host.Run(0.1f);
        Tap();
        Assert.Equal(1, demon.healthPoint);
        Assert.Contains("Sound: attack", log);
        // Taps stay blocked after an attack until a time between 0.2 s and 0.45 s.
        Assert.False(rc.isCanClick);
        Assert.True(rc.particle[(int)ParticleType.SC_ATTACK].isPlaying);
        Host.Run(0.2f);
        Assert.Equal(1.5f, rc.elkAni.transform.localScale.y, 2);
        Assert.False(rc.isCanClick);
        Host.Run(0.25f);
        Assert.True(rc.isCanClick);
    }

    [Fact]
    public void MonsterTouchHurts()
    {
        TestWorld.Reset();
        PlayerManager._PlayerData.currentLive = 2;
        var log = Start(out var rc);
        // Places a monster on Santa Claus for 0.1 s and then destroys it, so each call is one
        // contact.
        Demon Touch()
        {
            var m = Monster(rc.SantaClaus.transform.position);
            Host.Run(0.1f);
            Object.Destroy(m.gameObject);
            return m;
        }
        Touch();
        Assert.Equal(1, rc.GetCurLife());
        // A hit costs a life and reverses the swing direction.
        Assert.Equal(-1, rc.rotateDir);
        Assert.True(Frame("beInjured").gameObject.activeSelf);
        Assert.Contains("Handheld.Vibrate", log);
        Host.Run(0.5f);
        Assert.False(Frame("beInjured").gameObject.activeSelf);
        Assert.False(rc.isSleep);
        rc.setInvincible();
        Touch();
        // While invincible, contact costs nothing; 5 s later it does, and the last life lost puts
        // the role to sleep with the tired frame shown.
        Assert.Equal(1, rc.GetCurLife());
        Host.Run(5f);
        Touch();
        Assert.Equal(0, rc.GetCurLife());
        Assert.True(rc.isSleep);
        Assert.True(Frame("tired").gameObject.activeSelf);
    }

    [Fact]
    public void WallTurnsSwingOnce()
    {
        TestWorld.Reset();
        var log = Start(out var rc);
        for (int i = 0; i < 2; i++)
        {
            Host.Run(0.6f);
            Tap();
        }
        Host.Step();
        // Two swaps grow curDis to 3.21 before the wall is placed.
        Assert.Equal(3.21f, rc.curDis, 3);
        var wall = new GameObject("Wall") { tag = "Wall" };
        wall.AddComponent<BoxCollider>();
        var pivot = rc.SantaClaus.transform.position;
        // The wall stands on the elk's swing circle, 30° around Santa Claus from the elk, so the
        // swing runs into it.
        wall.transform.position = pivot + Quaternion.Euler(0, 30, 0) * (rc.elk.transform.position - pivot);
        Host.Run(1f);
        Assert.Equal(-1, rc.rotateDir);
        Assert.Equal(3f, rc.curDis);
        // The bounce reverses the direction, resets curDis to 3, and plays the wall sound exactly
        // once even though time keeps running for 1 s.
        Assert.Single(log, "Sound: HitTheWall");
    }

    [Fact]
    public void PickupsFromMonsterDeath()
    {
        TestWorld.Reset();
        Start(out var rc);
        var demon = Monster(new Vector3(1.5f, 0.5f, 0), 1);
        var at = demon.transform.position;
        Host.Run(0.1f);
        // The tap kills the one-health monster; frames are then stepped until Unity's null check
        // reports it destroyed, and its drops lie near where it stood.
        Tap();
        while (demon) Host.Step();
        Assert.InRange(Physics.OverlapSphere(at, 1f, 1).Length, 2, 4);
        // Spawns the pickup where the standing character is, and asserts it is consumed within 0.3
        // s.
        void Touch(string prop)
        {
            var p = TestScenes.Add("prop/" + prop, null);
            p.transform.position = rc.standRole.transform.position;
            Host.Run(0.3f);
            Assert.False(p);
        }
        Touch("star");
        Assert.Equal(1, Common.getLevelGold());
        Touch("house_dd");
        Assert.True(rc.isInvincible);
        // house_dd gives invincibility and doubles Santa Claus's height scale for 5 s; house_wz
        // gives invincibility only.
        Assert.Equal(2f, rc.SantaClausAni.transform.localScale.y);
        Host.Run(5f);
        Assert.False(rc.isInvincible);
        Assert.Equal(1f, rc.SantaClausAni.transform.localScale.y);
        Touch("house_wz");
        Assert.True(rc.isInvincible);
        Host.Run(5f);
        Assert.False(rc.isInvincible);
        Touch("house_ys");
        Assert.Equal(1, Common.levelLife);
        // The star, house_dd and house_ys pickups count as CollectItem types 0, 2 and 3, one each.
        foreach (int type in new[] { 0, 2, 3 }) Assert.Equal(1, Common.GetPlayerData(Common.GameType.CollectItem, type));
    }

    [Fact]
    public void SleepAndWake()
    {
        TestWorld.Reset();
        Start(out var rc);
        EventMgr.Instance.EmitEvent(EventTypeID.DoSleep);
        Assert.Equal("1010_vertigo", rc.ElkSkeleton.AnimationState.GetCurrent(0).Animation.Name);
        Assert.True(Frame("tired").gameObject.activeSelf);
        var pos = rc.elk.transform.position;
        Tap();
        Host.Run(0.3f);
        // While asleep, a tap neither moves the elk nor swaps the mover.
        Assert.True((pos - rc.elk.transform.position).magnitude < 1e-3f);
        Assert.Equal(Mover.ELK, rc.mover);
        EventMgr.Instance.EmitEvent(EventTypeID.DoWakeUp);
        Assert.False(Frame("tired").gameObject.activeSelf);
        Tap();
        Assert.Equal(Mover.SANTACLAUS, rc.mover);
        EventMgr.Instance.EmitEvent(EventTypeID.DoSleep);
        // Setting levelLife to minus the saved lives makes the wake-up fail, so the role stays
        // asleep with the tired frame shown.
        Common.levelLife = -PlayerManager._PlayerData.currentLive;
        EventMgr.Instance.EmitEvent(EventTypeID.DoWakeUp);
        Assert.True(rc.isSleep);
        Assert.True(Frame("tired").gameObject.activeSelf);
    }

    [Fact]
    public void MonstersNearPivot()
    {
        TestWorld.Reset();
        Start(out var rc);
        Assert.False(rc.isHaveMonster(rc.elk.transform));
        var near = Monster(new Vector3(0, 0.5f, 4));
        var far = Monster(new Vector3(0, 0.5f, 8));
        // Only the monster 4 units away targets the elk's transform; the one 8 units away gets no
        // target.
        Assert.True(rc.isHaveMonster(rc.elk.transform));
        Assert.Same(rc.elk.transform, near.targetPos);
        Assert.Null(far.targetPos);
    }
}
