using System.Collections.Generic;
using System.Reflection;
using Engine;
using UnityEngine;
using Xunit;

public class CameraTests : EngineTest
{
    /// <summary>
    /// Looks the field up on the runtime type, public or not. A private field declared on a base
    /// class is not found that way, and a missing field makes GetField return null, so SetValue
    /// then throws a NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Only position and FOV are set; the rotation stays the identity, so every fixed camera here
    /// looks along +z.
    /// </summary>
    static FixedCamera Fixed(string name, Vector3 position, float fov)
    {
        var cam = new GameObject(name).AddComponent<FixedCamera>();
        cam.transform.position = position;
        cam.FOV = fov;
        return cam;
    }

    /// <summary>The main view as the game joins it: a Unity camera driven by a director showing the camera.</summary>
    static Camera Director(CameraBase active)
    {
        var go = new GameObject("Director");
        go.SetActive(false);
        var unityCamera = go.AddComponent<Camera>();
        var director = go.AddComponent<CameraDirector>();
        director.UnityCamera = unityCamera;
        // The blender is read from the director's own object rather than created here.
        Set(director, "_cameraBlender", go.GetComponent<CameraBlender>());
        // The director starts out showing the given camera, so no transition is needed before the
        // first frames.
        Set(director, "_activeCamera", active);
        go.SetActive(true);
        return unityCamera;
    }

    /// <summary>The bread's gameplay camera: a play camera under the modifier chain.</summary>
    static GameCamera Gameplay(ThirdPersonCamera play, params CameraModifier[] chain)
    {
        var go = new GameObject("GameCamera");
        go.SetActive(false);
        var gameCamera = go.AddComponent<GameCamera>();
        // The chain is copied into a new list, so the caller's array is not shared with the game
        // camera.
        gameCamera.ModifierChain = new List<CameraModifier>(chain);
        Set(gameCamera, "_playCamera", play);
        go.SetActive(true);
        return gameCamera;
    }

    /// <summary>
    /// The blend is 0.5 s, or 30 frames. After 15 frames it is about halfway: x lies between 4 and
    /// 6 of 0 to 10, and FOV lies between 44 and 46 of 40 to 50. After 35 frames the blend is past
    /// its end and must match camera B exactly.
    /// </summary>
    [Fact]
    public void DirectorTransitionBlendsTheUnityCameraToTheNewCameraOverTheBlendTime()
    {
        var a = Fixed("A", Vector3.zero, 40f);
        var b = Fixed("B", new Vector3(10, 0, 0), 50f);
        var unityCamera = Director(a);
        var director = unityCamera.GetComponent<CameraDirector>();
        Frames(2);
        Assert.Equal(Vector3.zero, unityCamera.transform.position);
        Assert.Equal(40f, unityCamera.fieldOfView);

        director.Transition(b, new TimedBlendFactor(new BlendParams(0.5f)));
        Frames(15);
        Assert.InRange(unityCamera.transform.position.x, 4f, 6f);
        Assert.InRange(unityCamera.fieldOfView, 44f, 46f);
        Frames(20);
        Assert.Equal(new Vector3(10, 0, 0), unityCamera.transform.position);
        Assert.Equal(50f, unityCamera.fieldOfView);
    }

    [Fact]
    public void TheCollidingSpaceCameraTurnsTowardADirectionItIsToldToFace()
    {
        var space = new GameObject("Space").AddComponent<SpaceCameraColliding>();
        space.IdealDistance = 5f;
        var view = Director(space).transform;
        // Thirty frames first let the camera settle, so the later angle is measured from a steady
        // view.
        Frames(30);
        Vector3 forward = view.forward;

        space.FaceDirection(Vector3.right);
        Frames(30);
        // Passing the forward vector as the message shows the final direction if the test fails.
        Assert.True(Vector3.Angle(forward, view.forward) > 30f, view.forward.ToString());
    }

    [Fact]
    public void ShakeModifierMovesTheGameplayViewAndSettlesBackAfterItsDuration()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var play = new GameObject("Play").AddComponent<IsometricCamera>();
        var shake = new GameObject("Shake").AddComponent<CameraShakeCamera>();
        var shakeTransform = new GameObject("ShakeTransform").transform;
        shakeTransform.localPosition = new Vector3(0, 1, 0);
        Set(shake, "_shakeTransform", shakeTransform);
        shake.Influence = 0f;
        var gameCamera = Gameplay(play, shake);
        gameCamera.ShakeCamera = shake;
        var view = Director(gameCamera).transform;
        Frames(2);
        // The view must sit exactly at the play camera's position before the shake starts, so any
        // later offset is the shake's alone.
        Vector3 rest = view.position;
        Assert.Equal(play.POV.Position, rest);

        gameCamera.ShakeCamera.PlayShake(1f, 0.1f, 0.45f);
        Frames(7);
        // The shake transform was placed one unit up, so after 7 frames the view's rise of about 1
        // (0.9 to 1.01) tracks that offset.
        Assert.InRange((view.position - rest).y, 0.9f, 1.01f);
        Frames(30);
        // After 37 frames in all the shake is over, and the view must be back within 1e-4 of its
        // rest position.
        Assert.True((view.position - rest).magnitude < 1e-4f);
    }

    [Fact]
    public void CollisionModifierPullsTheViewInFrontOfAWallUntilToggledOff()
    {
        var play = new GameObject("Play").AddComponent<IsometricCamera>();
        // With tilt 0 the unobstructed view sits at (0, 0, -10), as the last assert shows.
        play.TiltAngle = 0f;
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(0, 0, -9);
        // The box is centred at z = -9 with a size of 10, so it spans z from -14 to -4 and the
        // unobstructed view at -10 lies inside it. The view is expected to settle between -3.5 and
        // -2.5, just in front of the near face at -4.
        wall.size = new Vector3(10, 10, 10);
        var collision = new GameObject("Collision").AddComponent<OrbitCameraCollision>();
        var view = Director(Gameplay(play, collision)).transform;
        // 600 frames is ten seconds, which gives the pull-in time to settle.
        Frames(600);
        Assert.InRange(view.position.z, -3.5f, -2.5f);

        // Once the modifier is off, one frame must restore the exact unmodified position, so
        // nothing is eased back.
        collision.IsActive = false;
        Frames(1);
        Assert.Equal(new Vector3(0, 0, -10), view.position);
    }

    [Fact]
    public void SplineCameraPOVLiesOnTheSplineBetweenItsEndCameras()
    {
        var spline = new GameObject("Path").AddComponent<CurvySpline>();
        // The three control points lie at x = 0, 5 and 10 along the spline.
        for (int i = 0; i < 3; i++)
        {
            var cp = new GameObject("CP" + i);
            cp.transform.SetParent(spline.transform);
            cp.transform.position = new Vector3(i * 5f, 0, 0);
            cp.AddComponent<CurvySplineSegment>();
        }
        var first = spline.ControlPoints[0].gameObject.AddComponent<FixedSplineCamera>();
        var last = spline.ControlPoints[2].gameObject.AddComponent<FixedSplineCamera>();
        first.FOV = 40f;
        last.FOV = 60f;
        last.transform.rotation = Quaternion.Euler(0, 90, 0);
        var splineCamera = new GameObject("SplineCamera").AddComponent<SplineCamera>();
        Set(splineCamera, "_pathSpline", spline);

        splineCamera.Time = 0.25f;
        POV pov = splineCamera.GetPOVAtT(0.25f);
        Assert.Equal(spline.Interpolate(0.25f), pov.Position);
        Assert.InRange(pov.Position.x, 1f, 4f);
        // The FOV lerps from 40 to 60 by t: 40 + 0.25 × 20 = 45. The yaw likewise goes from 0 to
        // 90: 0.25 × 90 = 22.5.
        Assert.Equal(45f, pov.FOV, 3);
        Assert.Equal(22.5f, pov.Orientation.eulerAngles.y, 2);
        // The POV is taken at the t passed in, not at the Time field, which is still 0.25 here.
        Assert.Equal(spline.Interpolate(0.5f), splineCamera.GetPOVAtT(0.5f).Position);
    }

    [Fact]
    public void MainMenuPlaysANamedSplineTransitionToItsTargetView()
    {
        var spline = new GameObject("Path").AddComponent<CurvySpline>();
        var ends = new CameraBase[2];
        for (int i = 0; i < 2; i++)
        {
            var cp = new GameObject("CP" + i);
            cp.transform.SetParent(spline.transform);
            // The end cameras sit at z = 0 (community) and z = 10 (credits).
            cp.transform.position = new Vector3(0, 0, i * 10f);
            cp.AddComponent<CurvySplineSegment>();
            ends[i] = cp.AddComponent<FixedSplineCamera>();
        }
        var splineCamera = new GameObject("SplineCamera").AddComponent<SplineCamera>();
        Set(splineCamera, "_pathSpline", spline);
        var curve = new GameObject("Curve").AddComponent<AnimatedSplineCameraCurve>();
        curve.Camera = splineCamera;
        var transition = new GameObject("ToCredits").AddComponent<AnimatedSplineCameraTransition>();
        Set(transition, "_camera", curve);
        Set(transition, "_target", ends[1]);
        var go = new GameObject("Menu");
        go.SetActive(false);
        var menu = go.AddComponent<MainMenuCameraController>();
        Set(menu, "_communityCamera", ends[0]);
        Set(menu, "_creditsCamera", ends[1]);
        menu._communityToCreditsCamera = transition;
        go.SetActive(true);
        var view = Director(menu).transform;
        menu.JumpTo(MainMenuCameraController.Views.Community);
        Frames(2);
        Assert.Equal(Vector3.zero, view.position);

        bool done = false;
        Assert.True(menu.AttemptTransition("credits", () => done = true));
        // A second request while the first is running must be refused.
        Assert.False(menu.AttemptTransition("credits"));
        Frames(30);
        // After 30 frames the view is partway along the path, and the completion callback has not
        // yet fired.
        Assert.InRange(view.position.z, 2f, 8f);
        Assert.False(done);
        // After 62 frames in all the transition has ended: the callback has run and the view rests
        // on the credits camera.
        Frames(32);
        Assert.True(done);
        Assert.False(menu.IsTransitioning);
        Assert.Equal(new Vector3(0, 0, 10), view.position);
    }

    [Fact]
    public void SnapshotsRenderACameraIntoATextureAndRestoreTheCamera()
    {
        var go = new GameObject("Snapshot");
        go.SetActive(false);
        var actual = go.AddComponent<Camera>();
        actual.targetTexture = new RenderTexture(32, 16, 24);
        var renderer = go.AddComponent<CameraSnapShotRenderer>();
        Set(renderer, "ActualCamera", actual);
        go.SetActive(true);
        var texture = new Texture2D(8, 8);
        // Passing the 8×8 texture by ref lets Render swap it for one sized to the camera's 32×16
        // target, which the width assert checks.
        renderer.Render(Fixed("Shot", new Vector3(1, 2, 3), 30f), ref texture);
        Assert.Equal(new Vector3(1, 2, 3), actual.transform.position);
        Assert.Equal(30f, actual.fieldOfView);
        Assert.Equal(32, texture.width);
        var image = renderer.Render(Fixed("Shot2", new Vector3(4, 5, 6), 45f));
        Assert.Equal(new Vector3(4, 5, 6), actual.transform.position);
        Assert.Equal(32, image.width);

        var target = actual.targetTexture;
        // The static snapshot must leave the camera enabled, its target texture the same object,
        // and no render texture active.
        var texture2 = CameraSnapshot.Render(actual, 64, 48, 1);
        Assert.Equal(48, texture2.height);
        Assert.True(actual.enabled);
        Assert.Same(target, actual.targetTexture);
        Assert.Null(RenderTexture.active);
    }

    [Fact]
    public void OccluderBetweenViewerAndTargetTurnsToItsTransparentMaterials()
    {
        var wall = new GameObject("Wall");
        // The wall sits at z = 5, on the line from the viewer at the origin to the target at z =
        // 10.
        wall.transform.position = new Vector3(0, 0, 5);
        wall.AddComponent<BoxCollider>();
        var renderer = wall.AddComponent<Renderer>();
        renderer.materials = new[] { new Material(new Shader()) };
        var occludable = wall.AddComponent<OccludableObject>();
        var transparent = new Shader();
        occludable.TransparentShader = transparent;
        var occluders = new GameObject("Occluders").AddComponent<AlphaOccluders>();
        occluders.Viewer = new GameObject("Viewer").AddComponent<Camera>();
        occluders.Target = new GameObject("Target").AddComponent<BoxCollider>();
        occluders.Target.transform.position = new Vector3(0, 0, 10);
        Frames(2);
        Assert.True(occludable.IsOccluded);
        Assert.Same(transparent, renderer.materials[0].shader);
        // The occluded wall keeps its material slot but gets the transparent shader, with alpha
        // 0.5.
        Assert.Equal(0.5f, renderer.materials[0].color.a);
    }

    [Fact]
    public void CameraCircuitShowsTheTransitionCameraThenBlendsIntoTheTargetNode()
    {
        var nodeA = new GameObject("A").AddComponent<CameraCircuitNode>();
        var nodeB = new GameObject("B").AddComponent<CameraCircuitNode>();
        nodeA.Camera = Fixed("CamA", Vector3.zero, 60f);
        nodeB.Camera = Fixed("CamB", new Vector3(0, 0, 10), 60f);
        var transition = new GameObject("AtoB").AddComponent<CameraCircuitLerpTransition>();
        // The transition is a child of node A, so it is offered only from A, and asking B to go to
        // A fails.
        transition.transform.SetParent(nodeA.transform);
        transition.Camera = Fixed("Mid", new Vector3(0, 5, 0), 60f);
        transition.TargetNode = nodeB;
        // There is no blend out, so the view jumps to the mid camera at once. The 0.5 s duration
        // is 30 frames and the 0.25 s blend in is 15 more, so 45 frames end the run.
        transition.BlendOut = new BlendParams(0f);
        transition.BlendIn = new BlendParams(0.25f);
        transition.Duration = 0.5f;
        var circuit = new GameObject("Circuit").AddComponent<CameraCircuit>();
        circuit.CameraBlender = new GameObject("Blender").AddComponent<CameraBlender>();
        circuit.ActiveNode = nodeA;
        var view = Director(circuit).transform;
        Frames(2);
        Assert.Equal(Vector3.zero, view.position);

        CameraCircuitTransition done = null;
        Assert.True(circuit.TransitionTo("B", t => done = t));
        Frames(12);
        // At 12 frames the transition is still within its 30 frames, so the view is exactly on the
        // mid camera.
        Assert.Equal(new Vector3(0, 5, 0), view.position);
        Assert.True(circuit.IsTransitioning);
        Frames(36);
        Assert.Same(transition, done);
        Assert.Same(nodeB, circuit.ActiveNode);
        Assert.Equal(new Vector3(0, 0, 10), view.position);
        Assert.False(circuit.TransitionTo("A"));

        circuit.ActiveNode = nodeA;
        done = null;
        Assert.True(circuit.TransitionTo("B", t => { }));
        Frames(48);
        // This run's callback leaves done untouched, so done staying null shows that only the
        // callback passed to TransitionTo is called.
        Assert.Null(done);
    }

    /// <summary>Holds a gamepad axis at full for half a second of frames, then lets it go.</summary>
    static void PushForHalfASecond(InControl.InputControl axis)
    {
        axis.Value = 1f;
        try
        {
            Frames(30);
        }
        finally
        {
            axis.Value = 0f;
        }
    }

    [Fact]
    public void TheGamepadsRightStickTurnsThePlayCameraInvertedAsSaved()
    {
        PlayerPrefs.SetInt("InvertXGamepad", 1);
        // The loaded flag is cleared before Program.Start loads the kitchen scene.
        LTCore.IsLoaded = false;
        Program.Start("Story_Kitchen");
        Frames(60);
        var play = ZenriVik.LTGame.Instance.Bread.Camera.PlayCamera;
        float yaw = play.angleX;
        PushForHalfASecond(InControl.InputManager.ActiveDevice.RightStickX);

        // A positive stick with the X inversion saved lowers angleX by more than 30 degrees within
        // half a second.
        Assert.True(play.angleX < yaw - 30f, play.angleX + " from " + yaw);

        // Unclamped, and with no obstructor steering it, the stick still pitches the camera.
        var vertical = (IntelligentCameraVertical)play;
        vertical.ClampPitch = false;
        vertical.BlockObstructors = false;
        float pitch = play.angleY;
        PushForHalfASecond(InControl.InputManager.ActiveDevice.RightStickY);

        Assert.True(Mathf.Abs(play.angleY - pitch) > 10f, play.angleY + " from " + pitch);
    }
}
