/*
 * Checks small UI and display helper components, one per test, each from TestWorld.Reset with time
 * driven by Host stepping before asserting on visible state.
 */
using System.Collections.Generic;
using System.Reflection;
using PeldaRex;
using Spine.Unity;
using Tools;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolTests
{
    /// <summary>
    /// Deactivating before AddComponent defers the component's Awake and OnEnable until the test
    /// has set its fields and activates it.
    /// </summary>
    static T Make<T>(GameObject go) where T : Component
    {
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void CanvasScalerMatchesByAspect()
    {
        TestWorld.Reset();
        // Tall 720x1600 expects 0 (match width), squarer 1080x1280 expects 1 (match height);
        // starting each scaler at 0.5 makes either change visible.
        foreach (var (w, h, match) in new[] { (720, 1600, 0f), (1080, 1280, 1f) })
        {
            Host.SetScreen(w, h);
            var go = new GameObject("canvas");
            var scaler = go.AddComponent<CanvasScaler>();
            scaler.matchWidthOrHeight = 0.5f;
            go.AddComponent<AutoMachCanvasScaler>();
            Assert.Equal(match, scaler.matchWidthOrHeight);
        }
    }

    [Fact]
    public void DelayDisableHidesAfterDelay()
    {
        TestWorld.Reset();
        var go = new GameObject("tip");
        Make<DelayDisable>(go).delayTime = 0.5f;
        go.SetActive(true);
        // 0.45 s then 0.1 s more brackets the 0.5 s delay, so the object is active before it and
        // hidden after.
        Host.Run(0.45f);
        Assert.True(go.activeSelf);
        Host.Run(0.1f);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void UIAnimationPlaysFramesThenHides()
    {
        TestWorld.Reset();
        var go = new GameObject("anim");
        var image = Make<Image>(go);
        var frames = new[] { new Sprite(), new Sprite(), new Sprite() };
        // The private frame array is set by reflection while the object is still inactive.
        typeof(PlayUIAnimation).GetField("anim", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Make<PlayUIAnimation>(go), frames);
        go.SetActive(true);
        var seen = new List<Sprite>();
        while (go.activeSelf && seen.Count < 20) { Host.Step(); seen.Add(image.sprite); }
        var (a, b) = (frames[0], frames[1]);
        // Two steps without a sprite, three steps each of frame 0 and frame 1, then frame 0 on the
        // step the object hides.
        Assert.Equal(new[] { null, null, a, a, a, b, b, b, a }, seen);
    }

    [Fact]
    public void SpinePlaysOnEnable()
    {
        TestWorld.Reset();
        var go = new GameObject("spine");
        var graphic = Make<SkeletonGraphic>(go);
        var play = Make<EnablePlaySpine>(go);
        (play.spineName, play.timescale) = ("over", 2);
        var late = Make<EnableSpineDelayChange>(go);
        (late.spineName, late.spineLoop, late.delay) = ("idle", true, 0.1f);
        // With timeScale 0 only unscaled time moves, so a track time of 0.1 after 0.05 s shows
        // timescale 2 applied to unscaled time.
        Time.timeScale = 0;
        go.SetActive(true);
        var first = graphic.AnimationState.GetCurrent(0);
        Host.Run(0.05f);
        Assert.Equal(("over", false, true), (first.Animation.Name, first.Loop, graphic.unscaledTime));
        Assert.Equal(0.1, first.TrackTime, 3);
        Time.timeScale = 1;
        // After the 0.1 s delay the looping idle animation replaces over, on scaled time, while
        // timeScale stays 2.
        Host.Run(0.1f);
        var next = graphic.AnimationState.GetCurrent(0);
        Assert.Equal(("idle", true, false, 2f), (next.Animation.Name, next.Loop, graphic.unscaledTime, graphic.timeScale));
    }

    [Fact]
    public void LookAtCameraFacesCameraWay()
    {
        TestWorld.Reset();
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraManager>();
        cam.transform.eulerAngles = new Vector3(30, 45, 0);
        var sign = new GameObject("sign");
        sign.AddComponent<LookAtCamera>();
        Host.Step();
        Assert.True(sign.transform.forward == cam.transform.forward);
    }
}
