// The parts of the cheese hunt, demolish and circuit modes: what each level scene holds for its play,
// and the core scene's circuit HUD.
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

public static partial class Scenes
{
    /// <summary>
    /// What a level scene of the cheese hunt, demolish or circuit holds: cheese slices, crumbling walls and a
    /// crackerbread; smashables and loose cushions; the course spline with its checkpoints, plates and a booster, and the
    /// bagel's speed dolly, its pool of split bagels and teleport vortex.
    /// </summary>
    static void BuildModeParts(LevelAsset asset, GameObject go, BreadControl bread)
    {
        go.GetComponent<LTCoreLoader>().LevelAsset = asset;
        // The shake and sway modifiers follow the tension in the bread camera's chain. The shake's
        // transform holds a fixed offset in place of its animated pose; it shows only while a shake plays.
        var shake = bread.Camera.ShakeCamera = Child(bread.Camera.gameObject, "Shake").AddComponent<CameraShakeCamera>();
        shake.Influence = 0f;
        Set(shake, "_shakeTransform", Child(shake.gameObject, "ShakeTransform").transform);
        shake.transform.Find("ShakeTransform").localPosition = new Vector3(0.1f, 0.1f, 0f);
        bread.Camera.SwayCamera = Child(bread.Camera.gameObject, "Sway").AddComponent<CameraShakeCamera>();
        Set(bread.Camera.SwayCamera, "_shakeTransform", Child(bread.Camera.SwayCamera.gameObject, "SwayTransform").transform);
        bread.Camera.ModifierChain.Add(shake);
        bread.Camera.ModifierChain.Add(bread.Camera.SwayCamera);
        switch (asset.GameMode)
        {
            case LTGameMode.CheeseHunt:
                var damage = System.Array.Find(bread.GetComponentsInChildren<Rigidbody>(true), b => b.name == "BreadRoot").gameObject.AddComponent<CrackerbreadDamage>();
                Set(damage, "_bread", bread);
                // The crackerbread's sticky faces, top and bottom; a slice's underside sticks to the one it touches.
                StickyFace(damage.gameObject, "StickyTop", 0f).size = new Vector3(1f, 0.1f, 1f);
                StickyFace(damage.gameObject, "StickyBottom", 180f).size = new Vector3(1f, 0.1f, 1f);
                for (int i = 0; i < 3; i++)
                {
                    var slice = Child(go, "CheeseSlice" + i);
                    slice.transform.position = new Vector3(3f * i - 3f, 0.5f, 4f);
                    slice.AddComponent<Rigidbody>();
                    slice.AddComponent<BoxCollider>().isTrigger = true;
                    StickyFace(slice, "Surface", 180f);
                    slice.AddComponent<StickyCheeseSlice>();
                }

                // Crumbling walls: each one the bread smashes cracks it.
                Smashables(go, "Wall");
                break;
            case LTGameMode.Demolish:
                Smashables(go, "Vase");
                // The bread infects the loose things it hits, each of which scores once when hit hard.
                bread.Model.RootRigidbody.gameObject.AddComponent<RampageScoreableInfector>();
                for (int i = 0; i < 3; i++)
                {
                    var cushion = Child(go, "Cushion" + i);
                    cushion.layer = LayerMask.NameToLayer("Dynamic");
                    cushion.transform.position = new Vector3(2f * i - 2f, 0.5f, -3f);
                    cushion.AddComponent<Rigidbody>();
                    cushion.AddComponent<BoxCollider>();
                }

                break;
            case LTGameMode.Circuit:
                // The countdown's dolly settles from its full effect onto the play view, where it rests.
                var introDolly = Dolly(Child(bread.Camera.gameObject, "IntroDolly").AddComponent<CircuitIntroDollyCamera>(), 1f, 0f);
                introDolly.Contribution = 1f;
                bread.Camera.ModifierChain.Add(introDolly);
                // The bagel's speed dolly: its own dolly zoom in the chain and the bagel's tension, which
                // the race's play enables and disables; full effect at 10 (a placeholder speed).
                var speed = bread.Camera.TensionModifier = Dolly(Child(bread.Camera.gameObject, "SpeedDolly").AddComponent<DollyZoomCameraModifier>(), 0f, 1f);
                bread.Camera.ModifierChain.Add(speed);
                var speedDolly = speed.gameObject.AddComponent<BagelSpeedDolly>();
                speedDolly.enabled = false;
                Set(speedDolly, "m_modifier", speed);
                Set(speedDolly, "_baseCamera", bread.Camera.PlayCamera);
                Set(speedDolly, "m_maxContributionSpeed", 10f);
                Set(speedDolly, "_contributionBySpeedCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
                var course = Child(go, "Course");
                var spline = course.AddComponent<CurvySpline>();
                for (int i = 0; i < 4; i++)
                {
                    var point = Child(course, "CP" + i);
                    point.transform.position = new Vector3(0f, 0.5f, 10f * i + 5f);
                    point.AddComponent<CurvySplineSegment>();
                    var mark = Child(point, "Checkpoint");
                    mark.AddComponent<BoxCollider>().isTrigger = true;
                    var plate = Child(mark, "Plate").AddComponent<CheckpointPlate>();
                    Set(plate, "_animator", plate.gameObject.AddComponent<Animator>());
                    if (i < 3)
                    {
                        var markup = mark.AddComponent<CheckpointMarkup>();
                        markup.Plate = plate;
                        markup.ActivateCheckpointPrefab = Child(mark, "Burst").AddComponent<ParticleSystem>();
                        markup.ActiveParticles = Child(mark, "Active").AddComponent<ParticleSystem>();
                        markup.NextCheckpoint = Child(mark, "Next").AddComponent<ParticleSystem>();
                        markup.ShadowPlate = Child(mark, "Shadow").AddComponent<MeshRenderer>();
                        markup.Lights = new[] { Child(mark, "Light").AddComponent<Light>() };
                    }
                    else
                    {
                        var last = mark.AddComponent<LastCheckpointMarkup>();
                        last.Plate = plate;
                        last.PillarAnimator = Child(mark, "Pillar").AddComponent<Animator>();
                        last.HoldTransform = Child(mark, "Hold").transform;
                        last.SmokeParticlePrefab = Child(mark, "Smoke").AddComponent<ParticleSystem>();
                        last.Exploder = Child(mark, "Exploder").AddComponent<GoalExplosionStart>();
                        Set(last, "_pitchCorrectionCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
                    }
                }

                var booster = Child(course, "BoosterPad");
                booster.transform.position = new Vector3(0f, 0.1f, 10f);
                booster.AddComponent<BoxCollider>().isTrigger = true;
                booster.AddComponent<BoosterPad>().BoostForce = 20f;
                var list = course.AddComponent<CheckpointList>();
                list._courseSpline = spline;

                // The bagel's reset to its last checkpoint: the pool of split bagels left behind,
                // as the scene holds them (three, asleep), and the vortex it reappears in.
                var dead = Child(bread.Model.RootRigidbody.gameObject, "DeadBagels").AddComponent<DeadBagelPool>();
                var bagels = new System.Collections.Generic.List<GameObject>();
                for (int i = 0; i < 3; i++)
                {
                    var split = Child(dead.gameObject, "SplitBagel" + i);
                    split.SetActive(false);
                    split.AddComponent<BagelSplit>();
                    Child(split, "Half0").AddComponent<Rigidbody>();
                    Child(split, "Half1").AddComponent<Rigidbody>();
                    bagels.Add(split);
                }

                dead.Pool = dead.gameObject.AddComponent<GameObjectPool>();
                dead.Pool.Prefab = bagels[0];
                dead.Pool.Capacity = bagels.Count;
                Set(dead.Pool, "m_allInstances", bagels);
                Set(dead.Pool, "m_unallocatedInstances", new System.Collections.Generic.List<GameObject>(bagels));
                var vortex = Child(bread.gameObject, "TeleportVortex");
                Set(vortex.AddComponent<TeleportVortex>(), "_particles", vortex.AddComponent<ParticleSystem>());
                break;
        }
    }

    /// <summary>A sticky surface: a trigger on the StickySurface layer, its up the side that sticks.</summary>
    static BoxCollider StickyFace(GameObject parent, string name, float pitch)
    {
        var face = Child(parent, name);
        face.layer = LayerMask.NameToLayer("StickySurface");
        face.transform.localRotation = Quaternion.Euler(pitch, 0f, 0f);
        face.AddComponent<StickySurface>();
        var box = face.AddComponent<BoxCollider>();
        box.isTrigger = true;
        return box;
    }

    /// <summary>Four smashables in a row, which break into the level's pieces (a prefab, active under an inactive holder) with the smash sound.</summary>
    static void Smashables(GameObject go, string name)
    {
        var prefabs = Child(go, "Prefabs");
        prefabs.SetActive(false);
        var pieces = Child(prefabs, "SmashedPieces");
        Child(pieces, "Piece").AddComponent<Rigidbody>();
        for (int i = 0; i < 4; i++)
        {
            var vase = Child(go, name + i);
            vase.transform.position = new Vector3(2f * i - 3f, 0.5f, 3f);
            vase.AddComponent<Rigidbody>();
            vase.AddComponent<BoxCollider>();
            var smashable = vase.AddComponent<Smashable>();
            smashable.smashThreshold = 4f;
            smashable.smashPoint = vase.transform;
            smashable.smashedPrefab = pieces.transform;
            Set(smashable, "_maSoundFile", "Smash");
        }
    }

    /// <summary>
    /// The circuit's HUD: its timers, the countdown overlay, grip meter and reset prompt; the stats bar's roots; and
    /// the modes' intro popups.
    /// </summary>
    static void BuildModesHud(HUDView view)
    {
        view.StatsBar.GripMeterRoot = view.StatsBar.GripMeterAnimator.gameObject;
        view.StatsBar.EdibilityRoot = view.StatsBar.EdibilityAnimator.gameObject;
        view.CountdownTimer = view.RampageHUD.CountdownTimer;
        var go = Child(view.gameObject, "CircuitHUD");
        go.SetActive(false);
        var hud = view.CircuitHUD = go.AddComponent<CircuitHudUI>();
        System.Func<string, BasicHudElementAnimator> animator = name =>
        {
            var a = Child(go, name).AddComponent<BasicHudElementAnimator>();
            Set(a, "_tweener", Slide(a.gameObject, 0f, -300f));
            return a;
        };
        hud.BestTimeUI = Timer<CircuitTimerUI>(animator("Best"));
        hud.TimeUI = Timer<CircuitTimerUI>(animator("Time"));
        hud.SplitTimeUI = Timer<CircuitTimerUI>(animator("Split"));
        hud.SplitDifferenceUI = Timer<CircuitSplitDifferenceTimer>(animator("SplitDifference"));
        hud.GripMeterAnimator = animator("Grip");
        hud.GripMeterRoot = hud.GripMeterAnimator.gameObject;
        hud.ResetUIAnimator = animator("Reset");
        var countdown = Child(go, "Countdown");
        countdown.AddComponent<RectTransform>();
        hud.CountdownUI = countdown.AddComponent<CountdownOverlayUI>();
        hud.CountdownUI.Text = countdown.AddComponent<Text>();
        hud.CountdownUI.ColourCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        hud.CountdownUI.ScaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        go.SetActive(true);
        view.StoryIntroPopup = IntroPopup(view, "Story");
        view.CheeseHuntIntroPopup = IntroPopup(view, "Cheese Hunt");
        view.DemolishModeIntroPopup = IntroPopup(view, "Rampage");
        view.CircuitModeIntroPopup = IntroPopup(view, "Circuit");
        view.FreeRoamIntroPopup = IntroPopup(view, "Free Roam");
    }

    /// <summary>
    /// A mode's popup in its levels' intro, hidden until played: the mode's name slides in, holds and
    /// slides out; it does not scale or turn.
    /// </summary>
    static LevelIntroPopupUI IntroPopup(HUDView view, string mode)
    {
        var go = Child(view.gameObject, mode + " IntroPopup");
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        Child(go, "Mode").AddComponent<Text>().text = mode;
        var popup = go.AddComponent<LevelIntroPopupUI>();
        popup.Duration = 1.5f;
        var position = go.AddComponent<PositionTweener>();
        var curve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.5f), new Keyframe(0.75f, 0.5f), new Keyframe(1f, 1f));
        position.XAxis = new PositionTweener.Component { Active = true, Tween = new PositionTweener.TweenStyle { ForceStart = true, Start = -1500f, Target = 1500f, Curve = curve } };
        position.YAxis = new PositionTweener.Component();
        position.ZAxis = new PositionTweener.Component();
        position.Duration = popup.Duration;
        var scale = go.AddComponent<ScaleTweener>();
        scale.XAxis = new ScaleTweener.Component();
        scale.YAxis = new ScaleTweener.Component();
        var rotate = go.AddComponent<RotateTweener>();
        rotate.PitchTween = new RotateTweener.Component();
        rotate.YawTween = new RotateTweener.Component();
        rotate.RollTween = new RotateTweener.Component();
        foreach (var tweener in new UITweener[] { position, scale, rotate })
        {
            Set(tweener, "_target", go.GetComponent<RectTransform>());
        }

        Set(popup, "_positionTweener", position);
        Set(popup, "_scaleTweener", scale);
        Set(popup, "_rotateTweener", rotate);
        return popup;
    }

    /// <summary>The rampage HUD's parts: its score texts, the combo time bar, the countdown and a view per grade.</summary>
    static void BuildRampageParts(RampageHudUI hud)
    {
        hud._animator = hud.gameObject.AddComponent<Animator>();
        Set(hud, "_rampageComboTimeBar", hud.transform.Find("TimeBar").gameObject.AddComponent<RectTransform>());
        foreach (var ui in new[] { hud.RampageCommitedScore, hud.RampageComboBaseScore })
        {
            Set(ui, "_multiplierText", ui.gameObject.AddComponent<Text>());
            Set(ui, "_animator", ui.gameObject.AddComponent<Animator>());
        }

        foreach (var field in new[] { "_totalScore", "_comboBaseScore", "_comboMultiplier", "_comboTotal" })
        {
            Set(hud.RampageMultiply, field, Child(hud.RampageMultiply.gameObject, field.Substring(1)).AddComponent<Text>());
        }

        Set(hud.RampageMultiply, "_timeBar", Child(hud.RampageMultiply.gameObject, "Bar").AddComponent<RectTransform>());
        hud.CountdownTimer.TimeText = hud.CountdownTimer.gameObject.AddComponent<Text>();
        hud.CountdownTimer.FiveSecondsLeftCountdownText = Child(hud.CountdownTimer.gameObject, "FiveSeconds").AddComponent<Text>();
        hud.CountdownTimer.Animator = hud.CountdownTimer.gameObject.AddComponent<BasicHudElementAnimator>();
        Set(hud.CountdownTimer.Animator, "_tweener", Slide(hud.CountdownTimer.gameObject, 0f, -300f));
        System.Func<string, RampageGradeUI> grade = name =>
        {
            var g = Child(hud.Grades.gameObject, name).AddComponent<RampageGradeUI>();
            g.GradeActualPctFill = Child(g.gameObject, "Actual").AddComponent<Image>();
            g.GradeIncrementPctFill = Child(g.gameObject, "Increment").AddComponent<Image>();
            g.GradeGraphic = Child(g.gameObject, "Grade").AddComponent<Image>();
            return g;
        };
        var grades = hud.Grades;
        grades.GradeAPlus = grade("A+");
        grades.GradeA = grade("A");
        grades.GradeB = grade("B");
        grades.GradeC = grade("C");
        grades.GradeD = grade("D");
        grades.GradeE = grade("E");
        grades.GradeF = grade("F");
    }

    /// <summary>The score that floats up from a hit in demolish.</summary>
    static RampageScoreDrop ScoreDrop(GameObject prefabs)
    {
        var drop = Child(prefabs, "ScoreDrop").AddComponent<RampageScoreDrop>();
        Set(drop, "_text", drop.gameObject.AddComponent<Text>());
        return drop;
    }

    static T Timer<T>(BasicHudElementAnimator animator) where T : CircuitTimerUI
    {
        var timer = animator.gameObject.AddComponent<T>();
        timer.ValueText = animator.gameObject.AddComponent<Text>();
        timer.BestTimeAnimator = animator;
        return timer;
    }
}
