/*
 * Checks two tween behaviours under a CoreInit object. A hand-built LocalScaleTweener, with its
 * private target set by reflection, scales a transform's x over one second. A TimeScaleController
 * lets a second time warp replace one that is still running.
 */
using UnityEngine;
using Xunit;

public class TweenTests : EngineTest
{
    [Fact]
    public void TweenMovesTheFieldToItsTargetInTheGivenTimeAndCompletes()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var target = new GameObject("Target").transform;
        var go = new GameObject("Tweener");
        // The object stays inactive while the tweener is set up, so Unity runs its start-up only
        // once the target and axes are in place.
        go.SetActive(false);
        var tweener = go.AddComponent<LocalScaleTweener>();
        typeof(LocalScaleTweener).GetField("_target", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(tweener, target);
        tweener.XAxis = new LocalScaleTweener.Component { Active = true, Tween = new LocalScaleTweener.TweenStyle { Target = 3f, Curve = AnimationCurve.Linear(0, 0, 1, 1) } };
        tweener.YAxis = new LocalScaleTweener.Component { Tween = new LocalScaleTweener.TweenStyle() };
        tweener.ZAxis = new LocalScaleTweener.Component { Tween = new LocalScaleTweener.TweenStyle() };
        tweener.Duration = 1f;
        go.SetActive(true);
        Frames(1);

        tweener.PlayTween();
        Frames(30);
        // Thirty frames is half of the one-second duration. With a linear curve from scale 1 to 3,
        // x sits near 1 + (3 − 1) × 0.5 = 2.
        Assert.InRange(target.localScale.x, 1.9f, 2.1f);
        Assert.True(tweener.IsPlaying);
        Frames(31);
        // Sixty-one frames in all passes the full second, so x lands exactly on 3 and the tweener
        // stops.
        Assert.Equal(3f, target.localScale.x);
        Assert.False(tweener.IsPlaying);
    }

    [Fact]
    public void NewTweenOnTheSamePropertyReplacesTheRunningOne()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var controller = new GameObject("Time").AddComponent<TimeScaleController>();
        Frames(1);
        controller.WarpTime(0f, 1f);
        Frames(10);
        // A second warp starts 10 frames into the first. After 120 frames, both the controller's
        // field and Unity's timeScale hold the second warp's 0.5.
        controller.WarpTime(0.5f, 0.5f);
        Frames(120);
        Assert.Equal(0.5f, controller._timeScale);
        Assert.Equal(0.5f, Time.timeScale);
    }
}
