using System;
using System.Linq;
using UnityEngine;
using Xunit;
using ZenriVik;

/// <summary>
/// The bread of a level scene (Scenes.BuildBread) and the props acting on it. Physics is not simulated:
/// the collision and trigger messages are sent here in the engine's place.
/// </summary>
public class BreadTests : EngineTest, IDisposable
{
    readonly BreadControl m_bread;

    public BreadTests()
    {
        var files = new GameObject("Audio").AddComponent<AudioFileService>();
        typeof(AudioFileService).GetField("_mixer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(files, new UnityEngine.Audio.AudioMixer());
        GameServices.Register<IAudioFileService>(files);
        GameServices.Register<IAudioService>(new AudioService());
        new GameObject("LTGame").AddComponent<LTGame>().MainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        GameManager.Instance.inGame = GameManager.Instance.Playable = true;
        m_bread = Scenes.BuildBread(Vector3.zero);
        Frames(2);
    }

    void IDisposable.Dispose()
    {
        GameManager.Instance.inGame = GameManager.Instance.Playable = false;
        Input.Release(KeyCode.Alpha3);
        GameServices.UnRegister<IAudioService>(null);
        GameServices.UnRegister<IAudioFileService>(null);
        Dispose();
    }

    static Collider Box(string name, Vector3 position, Vector3 size, int layer = 0)
    {
        var go = new GameObject(name);
        go.layer = layer;
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    static Collision Hit(Collider other, Vector3 velocity = default(Vector3))
    {
        return new Collision { collider = other, relativeVelocity = velocity, contacts = new[] { new ContactPoint { point = other.transform.position, normal = Vector3.up } } };
    }

    [Fact]
    public void HoldingACornersPivotKeyOnASurfaceJoinsItAndReleasingDetaches()
    {
        var corner = m_bread.GetCorner(BreadCorners.BottomLeft);
        var wall = Box("Wall", corner.attachPoint.position, Vector3.one * 0.2f);
        Input.Hold(KeyCode.Alpha3);
        Frames(2);
        Assert.True(corner.attached);
        Assert.Same(wall.transform, corner.attachJoint.connectedBody.transform.parent);
        Input.Release(KeyCode.Alpha3);
        Frames(2);
        Assert.False(corner.attached);
        Assert.Null(corner.rb.GetComponent<ConfigurableJoint>());
    }
}
