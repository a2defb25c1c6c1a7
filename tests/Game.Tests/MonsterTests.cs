/*
 * Builds Main scenes with monster prefabs under Terrain and checks each monster's behaviour as
 * simulated time runs: Demon chase, patrol and death, DemonBoss summoning, missiles, thrown arms
 * and snowballs sent back, bears, seals, the lemming and the bomb. Calm holds the swing still, Tap
 * emits the TouchScreen event and Until steps frames until a condition holds. Kill and hit counts
 * are read back through Common.GetPlayerData, and most tests end by checking that Host.Errors is
 * empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests
{
    // A Main scene with the health bars and these monsters under Terrain.
    static RoleControl Scene(params string[] monsters)
        => TestScenes.Main(new[] { "UI/BloodStrip" }.Concat(monsters.Select(m => "monster/" + m)).ToArray());

    static T Put<T>(string name, float x, float z) where T : Component
    {
        // Put moves the instance the scene already loaded, found by its path under Terrain; Add
        // below makes a second one.
        var go = GameObject.Find("Terrain/" + name);
        go.transform.position = new Vector3(x, 0.5f, z);
        return go.GetComponent<T>();
    }

    static T Add<T>(string name, float x, float z) where T : Component
    {
        var go = TestScenes.Add("monster/" + name, GameObject.Find("Terrain").transform);
        go.transform.position = new Vector3(x, 0.5f, z);
        return go.GetComponent<T>();
    }

    static void Wall(float x, float z)
    {
        var wall = new GameObject("Wall") { tag = "Wall" };
        wall.AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(x, 0.5f, z);
    }

    // Santa Claus pivots at the origin, the elk at (3, 0.5, 0); the swing is held still so both stay there.
    static void Calm(RoleControl rc)
    {
        rc.isNeedRotate = false;
        Host.Step();
    }

    static void Tap(RoleControl rc)
    {
        // Waits up to 40 frames for clicks to be accepted again, so the swap the tap started has
        // finished when the test goes on.
        EventMgr.Instance.EmitEvent(EventTypeID.TouchScreen);
        for (int i = 0; i < 40 && !rc.isCanClick; i++) Host.Step();
    }

    static void Until(System.Func<bool> done)
    {
        // Gives up after 900 frames and then fails on the assert instead of looping forever.
        for (int i = 0; i < 900 && !done(); i++) Host.Step();
        Assert.True(done());
    }

    static int Count(string name) => GameObject.Find("Terrain").transform.Cast<Transform>().Count(t => t.name == name);
    static string Ani(MonsterBase m) => m.skeletonAni.AnimationState.GetCurrent(0).Animation.Name;
    /// <summary>
    /// Stars within 1 of a point, among colliders on layer 0 only, as mask 1 selects.
    /// </summary>
    static int Stars(Vector3 at) => Physics.OverlapSphere(at, 1f, 1).Count(c => c.GetComponent<Star>());
    static int Kills(int id) => Common.GetPlayerData(Common.GameType.KillMonster, id);

    [Fact]
    public void DemonChasesReturnsAndDiesOpeningItsDoor()
    {
        TestWorld.Reset();
        var rc = Scene("Demon");
        var a = Put<Demon>("Demon", -6, 0);
        var path = a.GetComponent<DG.Tweening.DOTweenPath>();
        path.wps.Add(new Vector3(-2, 0.5f, 0));
        path.duration = 1;
        Calm(rc);
        Host.Run(2);
        // After 2 s the path point is near x -3.9 while the demon itself is past -3.3, so it has
        // left its path to chase.
        Assert.InRange(a.tweenPathPos.x, -4f, -3.8f);
        Assert.True(a.transform.position.x > -3.3f);
        Tap(rc);
        // At 10 frames a second a step back is 0.08, more than twice the 0.01 that resumes the path.
        for (int i = 0; i < 14; i++) Host.Step(0.1f);
        // After the tap it heads back, near the path point by 1.4 s; three more frames see it
        // moving with the path again and no longer chasing.
        Assert.InRange(a.transform.position.x, -4f, -3.6f);
        for (int i = 0; i < 3; i++) Host.Step(0.1f);
        Assert.True(a.transform.position.x > -3.4f);
        Assert.False(a.isFindTarget);

        var door = new GameObject("door").AddComponent<door>();
        var b = Add<Demon>("Demon", 1.5f, 1);
        b.isHaveKey = true;
        b.doorObj = door.gameObject;
        Host.Step();
        Assert.NotNull(b.transform.Find("MonsterKey(Clone)"));
        var at = b.transform.position;
        Tap(rc);
        Assert.Equal("die", Ani(b));
        Assert.Equal("Untagged", b.tag);
        // Reloading player data from scratch shows the kill count of 1 was kept.
        PlayerManager._PlayerData = null;
        PlayerManager.InitPlayer();
        Assert.Equal(1, Kills(Monster_data.id[0]));
        Until(() => !b);
        // Once it is destroyed, two to four stars lie within 1 of where it died.
        Assert.InRange(Stars(at), 2, 4);
        Host.Run(3);
        // The door ends at x 6 within 3 s and is still there a second later.
        Assert.Equal(6f, door.transform.position.x, 3);
        Host.Run(1);
        Assert.Equal(6f, door.transform.position.x, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DemonsOnSlowPathsPatrol()
    {
        TestWorld.Reset();
        var rc = Scene("Demon");
        var a = Put<Demon>("Demon", -8, -7);
        var b = Add<Demon>("Demon", 8, -7);
        a.GetComponent<DG.Tweening.DOTweenPath>().wps.Add(new Vector3(-8, 0.5f, -10));
        a.GetComponent<DG.Tweening.DOTweenPath>().duration = 6;
        b.GetComponent<DG.Tweening.DOTweenPath>().wps.Add(new Vector3(12, 0.5f, -7));
        b.GetComponent<DG.Tweening.DOTweenPath>().duration = 2;
        Calm(rc);
        Host.Run(1.5f);
        Assert.InRange(a.transform.position.z, -8.6f, -8.45f);
        Assert.InRange(b.transform.position.x, 9.9f, 10.1f);
    }

    [Fact]
    public void DemonBossSummonsAndDies()
    {
        TestWorld.Reset();
        PlayerManager._PlayerData.attackIndex = 4;
        var rc = Scene("DemonBoss");
        var boss = Put<DemonBoss>("DemonBoss", 1.5f, 1.6f);
        Calm(rc);
        // The boss starts on its call animation; the first BigDemon appears between 0.9 and 1.1 s.
        Assert.Equal("call", Ani(boss));
        Host.Run(0.9f);
        Assert.Equal(0, Count("BigDemon"));
        Host.Run(0.2f);
        var first = GameObject.Find("Terrain/BigDemon").GetComponent<BigDemon>();
        Assert.True(first.isCreate);
        Tap(rc);
        Until(() => !first);
        // Killing the summoned BigDemon leaves one Missile behind, and 1.1 s later the boss has
        // summoned another.
        Assert.Equal(1, Count("Missile"));
        Host.Run(1.1f);
        Assert.Equal(1, Count("BigDemon"));
        Tap(rc);
        Until(() => !boss);
        // The boss kill is counted under KillBoss for the first boss id, and 1.1 s later there is
        // still one Missile.
        Assert.Equal(1, Common.GetPlayerData(Common.GameType.KillBoss, MonsterBoss_data.id[0]));
        Host.Run(1.1f);
        Assert.Equal(1, Count("Missile"));

        var lord = Add<DemonBoss>("DemonBoss", -5.5f, 0);
        lord.level = 2;
        Host.Step();
        // At level 2 the boss brings three Demons and three BigDemons in one frame, each about 2.5
        // from it.
        Assert.Equal((3, 3), (Count("Demon"), Count("BigDemon")));
        foreach (Transform t in GameObject.Find("Terrain").transform)
            if (t.name.Contains("Demon") && t != lord.transform) Assert.Equal(2.5f, Vector3.Distance(t.position, lord.transform.position), 1);
        Host.Run(0.5f);
        Assert.True(lord.transform.position.x > -5.4f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissileFliesAtBossOrBlowsUpAtWall()
    {
        TestWorld.Reset();
        var rc = Scene("DemonBoss", "Missile");
        var boss = Put<DemonBoss>("DemonBoss", 1.5f, 8);
        var m = Put<Missile>("Missile", 1.5f, 1);
        Calm(rc);
        // A tap sends the missile at the boss 7 ahead: within 1.2 s the boss is at 4 health, the
        // missile body is hidden and its blast plays before it is destroyed.
        Tap(rc);
        Assert.Equal("animation", m.Ani.AnimationState.GetCurrent(0).Animation.Name);
        Host.Run(1.2f);
        Assert.Equal(4, boss.healthPoint);
        Assert.False(m.Ani.gameObject.activeSelf);
        Assert.True(m.particleBoom.isPlaying);
        Until(() => !m);

        // With a wall nearby the struck missile blows up at once and the role's life is 2 right
        // after.
        Wall(2.5f, -2);
        m = Add<Missile>("Missile", 1.5f, -1);
        Host.Step();
        Tap(rc);
        Assert.True(m.particleBoom.isPlaying);
        Assert.Equal(2, rc.GetCurLife());

        // Struck while the boss is away: it waits, without errors.
        boss.gameObject.SetActive(false);
        m = Add<Missile>("Missile", 1.5f, 1);
        Host.Step();
        Tap(rc);
        Host.Run(0.5f);
        Assert.Equal(new Vector3(1.5f, 0.5f, 1), m.transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DwarfThrowsAndIsHurtByItsThrowSentBack()
    {
        TestWorld.Reset();
        var rc = Scene("Dwarf");
        var dwarf = Put<Dwarf>("Dwarf", 4, 2.5f);
        var door = new GameObject("door");
        (dwarf.isHaveKey, dwarf.doorObj) = (true, door);
        Calm(rc);
        // The first throw is out by 0.35 s; once it is gone the role is down to 2 lives.
        Host.Run(0.35f);
        var arms = GameObject.Find("Terrain/arms");
        Until(() => !arms);
        Assert.Equal(2, rc.GetCurLife());
        Host.Run(1.8f);
        Assert.Null(GameObject.Find("Terrain/arms"));
        for (int hit = 1; hit <= 3; hit++)
        {
            // Each round waits for a throw to come within x 1.6, taps to send it back and waits
            // for it to vanish; health goes 2, 1, 0 and the WeaponAttckBoss count for id 1 goes 1,
            // 2, 3.
            Until(() => GameObject.Find("Terrain/arms") is var a && a && a.transform.position.x < 1.6f);
            Tap(rc);
            Until(() => !GameObject.Find("Terrain/arms"));
            Assert.Equal(3 - hit, dwarf.healthPoint);
            Assert.Equal(hit, Common.GetPlayerData(Common.GameType.WeaponAttckBoss, 1));
            Tap(rc);
        }
        Until(() => !dwarf);
        Assert.Equal(1, Kills(Monster_data.id[2]));
        // Throws sent back cost no life, so the role is still at 2, and the door ends at x 6.
        Assert.Equal(2, rc.GetCurLife());
        Host.Run(3);
        Assert.Equal(6f, door.transform.position.x, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SnowmenThrowAndAreHurtBySnowballsSentBack()
    {
        TestWorld.Reset();
        var rc = Scene("Snowman");
        Put<Snowman>("Snowman", -3, -3.5f);
        Calm(rc);
        // One snowball is out at 0.4 s and has cost a life by 1.6 s; none is left at 5.2 s and the
        // next appears by 5.5 s.
        Host.Run(0.4f);
        Assert.Equal(1, Count("snowball"));
        Host.Run(1.2f);
        Assert.Equal(2, rc.GetCurLife());
        Host.Run(3.6f);
        Assert.Equal(0, Count("snowball"));
        Host.Run(0.3f);
        Assert.Equal(1, Count("snowball"));

        // The boss throws three at a time; a tap once something under Terrain passes x 1.2 takes
        // it to 3 health and counts one weapon hit, and its next volley adds exactly three.
        rc = Scene("SnowmanBoss");
        var boss = Put<SnowmanBoss>("SnowmanBoss", -1.152f, 3.085f);
        Calm(rc);
        Host.Run(0.4f);
        Assert.Equal(3, Count("snowball"));
        Until(() => GameObject.Find("Terrain").transform.Cast<Transform>().Any(t => t.position.x > 1.2f));
        Tap(rc);
        Until(() => boss.healthPoint == 3);
        Assert.Equal(1, Common.GetPlayerData(Common.GameType.WeaponAttckBoss, 1));
        int n = Count("snowball");
        Until(() => Count("snowball") > n);
        Assert.Equal(n + 3, Count("snowball"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BearsChaseOnTheGroundFacingTheirWayAndWalkHome()
    {
        TestWorld.Reset();
        var rc = Scene("WhiteBear", "WhiteBearBoss");
        var bear = Put<WhiteBear>("WhiteBear", -4, 1);
        var boss = Put<WhiteBearBoss>("WhiteBearBoss", 5.5f, 2);
        var ground = GameObject.Find("Terrain/Ground");
        ground.SetActive(false);
        Calm(rc);
        Host.Run(1);
        Assert.True(bear.isFindTarget && boss.isFindTarget);
        Assert.Equal(new Vector3(-4, 0.5f, 1), bear.transform.position);
        Assert.Equal(new Vector3(5.5f, 0.5f, 2), boss.transform.position);
        ground.SetActive(true);
        // With the ground hidden the bears saw the role but did not move; now they close in, the
        // bear from the left with scale x -1, the boss from the right with scale x 1.
        Host.Run(1);
        Assert.True(bear.transform.position.x > -3.6f);
        Assert.Equal(-1, bear.transform.localScale.x);
        Assert.True(boss.transform.position.x < 5.1f);
        Assert.Equal(1, boss.transform.localScale.x);
        Tap(rc);
        Host.Run(2);
        Assert.Equal(new Vector3(-4, 0.5f, 1), bear.transform.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SealsRiseOneAtATimeAndShareTheirHealth()
    {
        TestWorld.Reset();
        var rc = Scene("Seals");
        var seals = Put<SealControl>("Seals", 1.5f, 0);
        seals.transform.eulerAngles = new Vector3(0, 90, 0);
        GameObject[] Up() => seals.sealObjs.Where(o => o.tag == "monster" && o.layer == 8).ToArray();
        Calm(rc);
        Assert.Single(Up());
        Tap(rc);
        Assert.Equal(2, seals.healthPoint);
        // The seal stays up until between 2.5 and 2.7 s after the tap, then none is up until
        // between 5.5 and 5.8 s.
        Host.Run(2.5f);
        Assert.Single(Up());
        Host.Run(0.2f);
        Assert.Empty(Up());
        Host.Run(2.8f);
        Assert.Empty(Up());
        Host.Run(0.3f);
        // The seal that rises next shows the shared health of 2, and two more taps bring it to 0.
        var seal = Up().Single().GetComponent<Seal>();
        Assert.Equal(2, seal.healthPoint);
        Tap(rc);
        Tap(rc);
        Assert.Equal(0, seals.healthPoint);
        // The kill is counted once, with two to four stars where the last seal was; 7 s later no
        // seal has risen and the count is still 1.
        Until(() => Kills(Monster_data.id[5]) == 1);
        Assert.InRange(Stars(seal.transform.position), 2, 4);
        Host.Run(7);
        Assert.Empty(Up());
        Assert.Equal(1, Kills(Monster_data.id[5]));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SealHoleZeroNearestStillPicksFromItsTable()
    {
        TestWorld.Reset();
        var rc = Scene("Seals");
        var seals = Put<SealControl>("Seals", 1.5f, 3);
        Calm(rc);
        var risen = new System.Collections.Generic.HashSet<int>();
        // Twenty direct calls to SealOut record which seal is tagged monster each time; more than
        // one index must occur.
        for (int i = 0; i < 20; i++)
        {
            seals.SealOut();
            risen.Add(System.Array.FindIndex(seals.sealObjs, o => o.tag == "monster"));
        }
        Assert.True(risen.Count > 1);
    }

    [Fact]
    public void LemmingBlinksAndExplodesNearTheRole()
    {
        TestWorld.Reset();
        var rc = Scene("Lemming");
        var lem = Put<Lemming>("Lemming", 0, 1.8f);
        var range = lem.transform.Find("range").gameObject;
        Calm(rc);
        // The lemming's range is shown from the start; it switches to death by 0.7 s and to blink
        // by 0.85 s.
        Assert.True(range.activeSelf);
        Host.Run(0.7f);
        Assert.Equal("death", Ani(lem));
        Host.Run(0.15f);
        Assert.Equal("blink", Ani(lem));
        Host.Run(1);
        // Its blast is playing 1 s later while the role still has 3 lives; the life is lost by the
        // time the lemming is destroyed, and stars drop where it stood.
        Assert.True(lem.boomPraticle.isPlaying);
        Assert.Equal(3, rc.GetCurLife());
        var at = lem.transform.position;
        Until(() => !lem);
        Assert.Equal(2, rc.GetCurLife());
        Assert.InRange(Stars(at), 2, 4);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BombFuseBlastAndReturn()
    {
        TestWorld.Reset();
        var rc = Scene("Bomb", "Dwarf");
        var bomb = Put<Bomb>("Bomb", 1.5f, 0.6f);
        var dwarf = Put<Dwarf>("Dwarf", 1.5f, 3.3f);
        bomb.targetMonster = dwarf.gameObject;
        Wall(2.5f, 2.4f);
        var range = bomb.transform.Find("range").gameObject;
        Calm(rc);
        Assert.False(range.activeSelf);
        Tap(rc);
        Assert.True(range.activeSelf);
        Host.Run(0.2f);
        // The struck bomb is below x 1.15 after 0.2 s and past 1.6 after 1.2 s.
        Assert.True(bomb.transform.position.x < 1.15f);
        Host.Run(1);
        Assert.True(bomb.transform.position.x > 1.6f);
        Host.Run(1.8f);
        // The blast comes between 3.0 and 3.2 s after the tap, taking one life from the role and
        // one health from the dwarf.
        Assert.Equal((2, 3), (rc.GetCurLife(), dwarf.healthPoint));
        Host.Run(0.2f);
        Assert.Equal((1, 2), (rc.GetCurLife(), dwarf.healthPoint));
        Assert.True(bomb.particleBoom.isPlaying);
        Host.Run(0.5f);
        // Half a second after the blast the bomb is hidden, and 3 s later it is back at its
        // starting point.
        Assert.False(bomb.gameObject.activeSelf);
        Host.Run(3);
        Assert.True(bomb.gameObject.activeSelf);
        Assert.Equal(new Vector3(1.5f, 0.5f, 0.6f), bomb.transform.position);
        Assert.Empty(Host.Errors);
    }
}
