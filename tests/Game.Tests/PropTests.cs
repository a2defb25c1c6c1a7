/*
 * These tests place level props in a live Main scene. Each case resets TestWorld, starts Main
 * through TestScenes.Main, adds a prop prefab under Terrain, moves it below the swinging character
 * or between the two characters, emits a TouchScreen event as a tap, runs time, and checks
 * positions, animations, counters and logged sounds. The static rc holds the current test's
 * RoleControl, and Pivot and Swinger choose the standing and moving character from rc.mover, so
 * every helper depends on Start having run first.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class PropTests
{
    /// <summary>
    /// Reassigned by each Start, so the helpers read the running test's role.
    /// </summary>
    static RoleControl rc;
    static void Tap() => EventMgr.Instance.EmitEvent(EventTypeID.TouchScreen);
    /// <summary>
    /// Prop prefabs are parented under Terrain, so tests can find them again by paths such as
    /// "Terrain/banana".
    /// </summary>
    static GameObject Add(string prop) => TestScenes.Add("prop/" + prop, GameObject.Find("Terrain").transform);
    static string Anim(Transform t) => t.GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(0).Animation.Name;
    /// <summary>
    /// When the elk moves, Santa Claus is the pivot; otherwise the roles are swapped, and Swinger
    /// returns the other character.
    /// </summary>
    static Vector3 Pivot => (rc.mover == Mover.ELK ? rc.SantaClaus : rc.elk).transform.position;
    static Vector3 Swinger => (rc.mover == Mover.ELK ? rc.elk : rc.SantaClaus).transform.position;

    /// <summary>
    /// Host.Log is routed into the returned list before the scene is built, so log lines such as
    /// "Sound: ..." from startup and later taps are captured.
    /// </summary>
    static List<string> Start(params string[] extra)
    {
        var log = new List<string>();
        Host.Log = log.Add;
        rc = TestScenes.Main(extra);
        Host.Step();
        return log;
    }

    // The prop goes under the swinger's tread, then a tap lands the swinger on it.
    static GameObject Land(GameObject p, float dx = 0)
    {
        // The prop keeps its own height and takes the swinger's x (shifted by dx) and z.
        var t = Swinger;
        p.transform.position = new Vector3(t.x + dx, p.transform.position.y, t.z);
        Tap();
        return p;
    }

    // Scenery between pivot and swinger, in reach of both, then a tap.
    static Vector3 Hit(params GameObject[] ps)
    {
        // Putting each prop at the midpoint of the two characters puts it in reach of both.
        var mid = (rc.elk.transform.position + rc.SantaClaus.transform.position) / 2;
        foreach (var p in ps) p.transform.position = mid;
        Tap();
        Host.Run(0.5f);
        return mid;
    }

    /// <summary>
    /// Counts items of one type whether already collected (CollectItem counter) or still lying as
    /// Star colliders on the Default layer (mask 1) within 500 units of the origin.
    /// </summary>
    static int Drops(int type) => Common.GetPlayerData(Common.GameType.CollectItem, type)
        + Physics.OverlapSphere(Vector3.zero, 500, 1).Count(c => c.GetComponent<Star>()?.propType == type);

    /// <summary>
    /// Banana, wooden pole and sleigh each carry the character standing on them; the checks run
    /// after the prop has moved.
    /// </summary>
    [Fact]
    public void MovingPropsCarryPivot()
    {
        TestWorld.Reset();
        Start();
        var b = Land(Add("banana")).transform.position;
        Host.Run(1f);
        // In 1 s the banana moves 2 units along +z, and the elk's z moves by the same 2.
        Assert.Equal(b + Vector3.forward * 2, GameObject.Find("Terrain/banana").transform.position);
        Assert.Equal(b.z + 2, rc.elk.transform.position.z, 2);
        var pole = Land(Add("WoodenPole"), 1).transform;
        Host.Run(1.1f);
        Assert.Equal(90f, pole.eulerAngles.y, 1);
        // Euler(0, 90, 0) turns Vector3.left into Vector3.forward, so Santa Claus is expected one
        // unit along +z from the turned pole.
        var at = pole.position + Quaternion.Euler(0, 90, 0) * Vector3.left;
        Assert.Equal(at.x, rc.SantaClaus.transform.position.x, 2);
        Assert.Equal(at.z, rc.SantaClaus.transform.position.z, 2);
        var sleigh = Land(Add("Sleigh")).transform;
        // While on the sleigh, swinging is paused, and the turn direction comes from
        // sleighRotateDir.
        Assert.False(rc.isNeedRotate);
        Assert.Equal(rc.rotateDir, rc.sleighRotateDir);
        var s = sleigh.position;
        float y = rc.SantaClaus.transform.eulerAngles.y;
        Host.Run(0.5f);
        // The signed turn in 0.5 s, multiplied by the sleigh direction, lies between 14° and 16°.
        Assert.InRange(Mathf.DeltaAngle(y, rc.SantaClaus.transform.eulerAngles.y) * rc.sleighRotateDir, 14f, 16f);
        Host.Run(2.6f);
        // By about 3.1 s the ride is over: swinging resumes and the sleigh has moved 5 units along
        // +z, carrying the elk with it.
        Assert.True(rc.isNeedRotate);
        Assert.Equal(s + Vector3.forward * 5, sleigh.position);
        Assert.Equal(s.z + 5, rc.elk.transform.position.z, 3);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SoftPropsGive()
    {
        TestWorld.Reset();
        var log = Start();
        // The leaf prefab's first child is the part that squashes.
        var leaf = Land(Add("Leaf")).transform.GetChild(0);
        Assert.True(rc.isStandLeaf);
        Assert.Contains("Sound: onThe Leaves", log);
        Host.Run(0.15f);
        // The squash reaches 0.9 at 0.15 s, and the scale is back to one by 0.35 s.
        Assert.Equal(0.9f, leaf.localScale.x, 2);
        Host.Run(0.2f);
        Assert.Equal(Vector3.one, leaf.localScale);
        var ice = Land(Add("floatingIce")).transform;
        Assert.True(rc.isStandIce);
        Assert.False(rc.isStandLeaf);
        // Stepping off onto the ice clears isStandLeaf and leaves a footprint clone as the first
        // child of the leaf part.
        Assert.Equal("footprint2(Clone)", leaf.GetChild(0).name);
        Host.Run(0.15f);
        Assert.Equal(0.9f, ice.localScale.x, 2);
        Host.Run(0.2f);
        Assert.Equal(Vector3.one, ice.localScale);
    }

    /// <summary>
    /// A spike trigger and a giant brick fire on the first landing only; landing on each a second
    /// time changes no counter, spike state or height.
    /// </summary>
    [Fact]
    public void TrapsFireOnce()
    {
        TestWorld.Reset();
        Start();
        var trap = Land(Add("TurnSpikeTrigger"));
        var spikes = trap.transform.Find("spikes").gameObject;
        Assert.True(spikes.activeSelf);
        Assert.Equal(1, Common.GetPlayerData(Common.GameType.TriggerTrap, 1));
        Host.Run(0.5f);
        // One life is lost from the saved count about 0.5 s after the spikes rise.
        Assert.Equal(PlayerManager._PlayerData.currentLive - 1, rc.GetCurLife());
        Host.Run(0.55f);
        // By 1.05 s the spikes are hidden again.
        Assert.False(spikes.activeSelf);
        var brick = Land(Add("giantBricks"));
        Host.Run(0.6f);
        // The brick sinks to y = -0.1 and records a TreadBrick at index 0.
        Assert.Equal(-0.1f, brick.transform.position.y, 3);
        Assert.Equal(1, Common.GetPlayerData(Common.GameType.TreadBrick, 0));
        Land(trap);
        Host.Run(0.6f);
        Land(brick);
        Host.Run(0.6f);
        Assert.False(spikes.activeSelf);
        Assert.Equal(-0.1f, brick.transform.position.y, 3);
        Assert.Equal(1, Common.GetPlayerData(Common.GameType.TriggerTrap, 1));
        Assert.Equal(1, Common.GetPlayerData(Common.GameType.TreadBrick, 0));
    }

    [Fact]
    public void AwardsDropOnce()
    {
        TestWorld.Reset();
        Start();
        var house = Add("ChristmasHouse").GetComponent<ChristmasHouse>();
        house.awardIndex = 2;
        // One step after setting awardIndex lets the house's skin show the chosen reward before
        // the check.
        Host.Step();
        Assert.Equal("house_wz", house.GetComponent<SkeletonAnimation>().Skeleton.GetAttachment("house_ys"));
        var button = Land(Add("AwardButton"));
        Host.Run(0.5f);
        Assert.Equal(-0.1f, button.transform.position.y, 3);
        // Landing on the award button sinks it and drops 5 type-1 items.
        Assert.Equal(5, Drops(1));
        Hit(house.gameObject);
        Assert.Equal("eject_1", Anim(house.transform));
        int n = Drops(2);
        // Hitting the house drops a random number of type-2 items, between 2 and 7.
        Assert.InRange(n, 2, 7);
        var ball = Add("starBall");
        var from = Swinger;
        var mid = Hit(ball);
        var away = mid - from;
        away.y = 0;
        // The horizontal direction from the swinger's earlier position to the midpoint is
        // normalised, so the ball ends exactly one unit past the midpoint.
        Assert.Equal(mid + away.normalized, ball.transform.position);
        Assert.Equal(10, Drops(1));
        Land(button);
        Host.Run(0.5f);
        Hit(house.gameObject);
        // A second button landing and a second house hit add nothing, so both totals stay the
        // same.
        Assert.Equal(10, Drops(1));
        Assert.Equal(n, Drops(2));
    }

    [Fact]
    public void KeyButtonOpensDoor()
    {
        TestWorld.Reset();
        Start();
        var key = Land(Add("KeyButton"));
        var door = key.transform.Find("door");
        float x = door.position.x;
        Host.Run(0.1f);
        // After 0.1 s the shared gray material's red channel is 0.5, and both the key sprite and
        // its first child use that same material.
        Assert.Equal(0.5f, rc.UiGrayMat.color.r);
        Assert.Same(rc.UiGrayMat, key.GetComponent<SpriteRenderer>().sharedMaterial);
        Assert.Same(rc.UiGrayMat, key.transform.GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial);
        Host.Run(4f);
        // By about 4.1 s the door has moved 6 units along +x.
        Assert.Equal(x + 6, door.position.x, 3);
    }

    [Fact]
    public void ObservePansToTargetAndBack()
    {
        TestWorld.Reset();
        Start();
        var cam = Camera.main.transform;
        var c = cam.position;
        var from = Pivot;
        var target = Land(Add("Observe")).transform.Find("target").position;
        var m = rc.mover;
        Host.Run(1f);
        // After 1 s the camera has moved by the offset from the pivot to the observe target.
        Assert.Equal(c + target - from, cam.position);
        Tap();
        // A tap during the pan does not swap the mover.
        Assert.Equal(m, rc.mover);
        Host.Run(1.1f);
        Assert.Equal(c, cam.position);
        // After a further 1.1 s the camera is back where it started and taps are accepted again.
        Assert.True(rc.isCanClick);
    }

    [Fact]
    public void IceBarrierOpensShop()
    {
        TestWorld.Reset();
        Start();
        var ice = Add("IceBarrier").transform;
        Host.Step();
        Land(ice.gameObject);
        var m = rc.mover;
        Assert.Equal("touch", Anim(ice));
        Tap();
        Assert.Equal(m, rc.mover);
        Host.Run(1f);
        // The tap during the touch animation is ignored; after 1 s the upgrade shop panel is
        // active and the barrier is back on its idle animation.
        Assert.True(GameObject.Find("UIRoot/upLevelUI").activeSelf);
        Assert.Equal("animation", Anim(ice));
        Assert.True(rc.isCanClick);
    }

    [Fact]
    public void TreesShakeAndChristmasTreeIsFound()
    {
        TestWorld.Reset();
        Start("prop/PineTree", "prop/ChristmasTree");
        var pine = GameObject.Find("Terrain/PineTree");
        var tree = GameObject.Find("Terrain/ChristmasTree");
        Hit(pine, tree);
        Assert.Equal("touch", Anim(pine.transform.GetChild(0)));
        Assert.Equal("touch", Anim(tree.transform.GetChild(0)));
        // One hit on both trees counts a single FindTree and opens the gift panel.
        Assert.Equal(1, Common.GetPlayerData(Common.GameType.FindTree, 0));
        var gift = GameObject.Find("UIRoot/giftUI");
        Assert.True(gift.activeSelf);
        Host.Click(gift.transform.Find("btnBack").gameObject);
        Host.Run(1.1f);
        Assert.Equal("animation", Anim(pine.transform.GetChild(0)));
        Assert.Equal("animation", Anim(tree.transform.GetChild(0)));
        Hit(tree);
        Assert.Equal("touch", Anim(tree.transform.GetChild(0)));
        // A second hit on the Christmas tree plays its animation but opens no gift and leaves the
        // count at 1.
        Assert.False(gift.activeSelf);
        Assert.Equal(1, Common.GetPlayerData(Common.GameType.FindTree, 0));
    }

    [Fact]
    public void DecorationTiltsBySwing()
    {
        TestWorld.Reset();
        Start();
        rc.rotateDir = -1;
        var deco = Add("decoration").transform;
        var pivot = rc.SantaClaus.transform.position;
        // With rotateDir -1, the decoration is placed on the elk's swing circle, 30° around Santa
        // Claus from the elk.
        deco.position = pivot + Quaternion.Euler(0, -30, 0) * (rc.elk.transform.position - pivot);
        Host.Run(1f);
        // A local z of 345 is -15° in Unity's 0–360 range.
        Assert.Equal(345f, deco.localEulerAngles.z, 1);
    }
}
