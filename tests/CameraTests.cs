using System.Reflection;
using Engine;
using UnityEngine;
using Xunit;

public class CameraTests : EngineTest
{
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static FixedCamera Fixed(string name, Vector3 position, float fov)
    {
        var cam = new GameObject(name).AddComponent<FixedCamera>();
        cam.transform.position = position;
        cam.FOV = fov;
        return cam;
    }

    [Fact]
    public void DirectorTransitionBlendsTheUnityCameraToTheNewCameraOverTheBlendTime()
    {
        var a = Fixed("A", Vector3.zero, 40f);
        var b = Fixed("B", new Vector3(10, 0, 0), 50f);
        var go = new GameObject("Director");
        go.SetActive(false);
        var unityCamera = go.AddComponent<Camera>();
        var director = go.AddComponent<CameraDirector>();
        director.UnityCamera = unityCamera;
        Set(director, "_cameraBlender", go.GetComponent<CameraBlender>());
        Set(director, "_activeCamera", a);
        go.SetActive(true);
        Frames(2);
        Assert.Equal(Vector3.zero, unityCamera.transform.position);
        Assert.Equal(40f, unityCamera.fieldOfView);

        director.Transition(b, new TimedBlendFactor(new BlendParams(0.5f)));
        Frames(15);
        Assert.InRange(unityCamera.transform.position.x, 4f, 6f);
        Frames(20);
        Assert.Equal(new Vector3(10, 0, 0), unityCamera.transform.position);
        Assert.Equal(50f, unityCamera.fieldOfView);
    }

    [Fact]
    public void ShakeModifierMovesTheGameplayViewAndSettlesBackAfterItsDuration()
    {
        new GameObject("Core").AddComponent<CoreInit>();
        var go = new GameObject("GameCamera");
        go.SetActive(false);
        var play = new GameObject("Play").AddComponent<IsometricCamera>();
        var shake = new GameObject("Shake").AddComponent<CameraShakeCamera>();
        var shakeTransform = new GameObject("ShakeTransform").transform;
        shakeTransform.localPosition = new Vector3(0, 1, 0);
        Set(shake, "_shakeTransform", shakeTransform);
        shake.Influence = 0f;
        var gameCamera = go.AddComponent<GameCamera>();
        gameCamera.ShakeCamera = shake;
        gameCamera.ModifierChain = new System.Collections.Generic.List<CameraModifier> { shake };
        Set(gameCamera, "_playCamera", play);
        go.SetActive(true);
        Frames(1);
        Vector3 rest = gameCamera.POV.Position;
        Assert.Equal(play.POV.Position, rest);

        gameCamera.ShakeCamera.PlayShake(1f, 0.1f, 0.45f);
        Frames(7);
        Assert.InRange((gameCamera.POV.Position - rest).y, 0.9f, 1.01f);
        Frames(30);
        Assert.True((gameCamera.POV.Position - rest).magnitude < 1e-4f);
    }

    [Fact]
    public void SplineCameraPOVLiesOnTheSplineBetweenItsEndCameras()
    {
        var spline = new GameObject("Path").AddComponent<CurvySpline>();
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
        Assert.Equal(45f, pov.FOV, 3);
        Assert.Equal(22.5f, pov.Orientation.eulerAngles.y, 2);
    }
}
