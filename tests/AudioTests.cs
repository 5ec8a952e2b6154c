/*
 * Tests the sound library, sound handles, volumes, collision, water and joint sounds, animation
 * events, the object pool and several scene toggles. The constructor builds a library object whose
 * children each carry an AudioFile with a clip of fixed length. It writes the mixer groups into
 * AudioFileService by reflection, registers that service and a fresh AudioService in GameServices,
 * and adds an LTGame object. Each test moves time on with Frames, and its timing checks fit frames
 * of 1/60 s. Sounds are found by the name of the object that plays them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Engine;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using ZenriVik;

/// <summary>
/// The sound library, playback and volumes, the collision sounds, animation events and the pools.
/// The services are registered as LTGameServices does, and LTGame updates them each frame.
/// </summary>
public class AudioTests : EngineTest, IDisposable
{
    /// <summary>
    /// The mixer's m_floats dictionary records the values the services push, so the volume test can
    /// read back the decibels.
    /// </summary>
    readonly AudioMixer m_mixer = new AudioMixer();
    readonly AudioMixerGroup m_sfx, m_music, m_ui;
    readonly AudioFileService m_files;
    readonly AudioService m_audio;

    public AudioTests()
    {
        // Each group is tied to m_mixer by name; the tests compare groups by reference with
        // Assert.Same.
        m_sfx = new AudioMixerGroup(m_mixer, "SFX");
        m_music = new AudioMixerGroup(m_mixer, "Music");
        m_ui = new AudioMixerGroup(m_mixer, "UI");
        var library = new GameObject("Audio");
        // Boom has two variants: a 0.5 s clip with weight 1 and a 9 s clip with weight 0, so any
        // pick that honours the weights always gives 0.5.
        File(library, "Boom", 0.5f, 1);
        File(library, "Boom", 9f, 0);
        File(library, "Track1", 0.3f, 1);
        File(library, "Track2", 0.3f, 1);
        foreach (var id in new[] { "WaterSplashIn", "WaterSplashOut", "WaterDripping" }) File(library, id, 0.2f, 1);
        // The component is added after the children exist, and the first test expects it to have
        // found them by name and switched them inactive.
        m_files = library.AddComponent<AudioFileService>();
        Set(m_files, "_mixer", m_mixer);
        Set(m_files, "_sfx", m_sfx);
        Set(m_files, "_music", m_music);
        Set(m_files, "_ui", m_ui);
        GameServices.Register<IAudioFileService>(m_files);
        m_audio = new AudioService();
        GameServices.Register<IAudioService>(m_audio);
        // LTGame is the object whose frame updates drive the registered services.
        new GameObject("LTGame").AddComponent<LTGame>();
    }

    /// <summary>
    /// The unqualified Dispose call reaches EngineTest's public Dispose, not this explicit
    /// interface method, so it does not recurse.
    /// </summary>
    void IDisposable.Dispose()
    {
        GameServices.UnRegister<IAudioService>(null);
        GameServices.UnRegister<IAudioFileService>(null);
        Dispose();
    }

    /// <summary>
    /// DeclaredOnly makes each GetField look at one class only; walking BaseType up the chain finds
    /// private fields that a base class declares. A name that no class in the chain has throws an
    /// ArgumentException carrying that name.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new ArgumentException(field);
    }

    /// <summary>
    /// Minimum and maximum pitch are both 1, so no random pitch spread is applied, and the minimum
    /// volume is 1.
    /// </summary>
    static void File(GameObject library, string id, float length, int weight)
    {
        var go = new GameObject(id);
        go.transform.SetParent(library.transform, false);
        var file = go.AddComponent<AudioFile>();
        Set(file, "_clip", new AudioClip(id, length));
        Set(file, "_minVolume", 1f);
        Set(file, "_minPitch", 1f);
        Set(file, "_maxPitch", 1f);
        Set(file, "_randomSelectionWeight", weight);
    }

    /// <summary>
    /// Each played sound's object is named "Sound - " plus its id, so this gathers every live
    /// source of one id, the destroyed ones left out.
    /// </summary>
    static AudioSource[] Sources(string id)
    {
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "Sound - " + id).ToArray();
    }

    /// <summary>
    /// Twenty picks all give the weighted 0.5 s variant. An unknown id gives null. A library whose
    /// only file has weight 0 gives null as well.
    /// </summary>
    [Fact]
    public void LibraryIndexesItsChildrenByNameAndPicksOnlyWeightedVariants()
    {
        for (int i = 0; i < 20; i++) Assert.Equal(0.5f, m_files.GetRandomAudioFile("Boom").AudioClip.length);
        Assert.Null(m_files.GetRandomAudioFile("Nothing"));
        var muted = new GameObject("Muted");
        File(muted, "Hush", 1f, 0);
        Assert.Null(muted.AddComponent<AudioFileService>().GetRandomAudioFile("Hush"));
        Assert.All(m_files.GetComponentsInChildren<AudioFile>(true), f => Assert.False(f.gameObject.activeSelf));
    }

    /// <summary>
    /// The sound gets its own object at the given position, fully 3D (spatialBlend 1) on the SFX
    /// group. After 25 frames (0.417 s) about 0.083 s of the 0.5 s clip is left. After 35 frames
    /// (0.583 s) both object and handle are gone, and Assert.False(go) uses Unity's null-on-destroy
    /// bool conversion.
    /// </summary>
    [Fact]
    public void A3DSoundPlaysOnItsOwnObjectUntilItsClipEnds()
    {
        var handle = GameServices.Get<IAudioService>().Play3DSoundAtPosition("Boom", new Vector3(1, 2, 3));
        var go = GameObject.Find("Sound - Boom");
        var source = go.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
        Assert.Equal(1f, source.spatialBlend);
        Assert.Same(m_sfx, handle.MixerGroup);

        Frames(25);
        Assert.True(handle.IsPlaying);
        Assert.InRange(handle.RemainingTime, 0.05f, 0.1f);
        Frames(10);
        Assert.False(go);
        Assert.False(handle.Active);
    }

    /// <summary>
    /// With looping on, Boom still plays after 60 frames (1 s, two clip lengths) and its source
    /// follows Bread to (4, 0, 0). Once DontDestroyWhenFinished is set, a paused handle stays
    /// active through 30 frames and plays again on the next toggle. Destroy runs the callback
    /// within one frame. A handle for an unknown id is inactive from the start, and a callback
    /// added to it runs at once.
    /// </summary>
    [Fact]
    public void HandleFollowsLoopsPausesAndCallsBackWhenDestroyed()
    {
        var bread = new GameObject("Bread");
        var handle = m_audio.Play3DSoundFollowingTransform("Boom", bread.transform, true);
        bool destroyed = false;
        handle.AddDestroyCallback(() => destroyed = true);
        bread.transform.position = new Vector3(4, 0, 0);
        Frames(60);
        Assert.True(handle.IsPlaying);
        Assert.Equal(new Vector3(4, 0, 0), Sources("Boom")[0].transform.position);
        Frames(1);
        handle.TogglePause();
        Frames(2);
        Assert.True(handle.Active);
        handle.TogglePause();

        handle.DontDestroyWhenFinished();
        Frames(1);
        handle.TogglePause();
        Frames(30);
        Assert.True(handle.Active);
        Assert.False(handle.IsPlaying);
        handle.TogglePause();
        Assert.True(handle.IsPlaying);
        handle.Destroy();
        Frames(1);
        Assert.True(destroyed);

        var missing = m_audio.Play2DSound("Nothing");
        Assert.False(missing.Active);
        bool called = false;
        missing.AddDestroyCallback(() => called = true);
        Assert.True(called);
    }

    /// <summary>
    /// Track1 lasts 0.3 s: after 20 frames (0.333 s) Track2 plays, and after 38 frames (0.633 s)
    /// the playlist is back on Track1.
    /// </summary>
    [Fact]
    public void PlaylistAndSceneLoopsPlayOnTheMusicGroupAndUISoundsOnTheUIGroup()
    {
        var playlist = new PlaylistAsset { Tracks = new[] { "Track1", "Track2" } };
        playlist.Play();
        Assert.Same(m_music, Sources("Track1")[0].outputAudioMixerGroup);
        Frames(20);
        Assert.True(Sources("Track2")[0].isPlaying);
        Frames(18);
        Assert.True(Sources("Track1")[0].isPlaying);

        // LoopMusic starts its loop and removes itself within one frame. Its source is told apart
        // from the playlist's Track2 by priority 0.
        var music = new GameObject("Music").AddComponent<LoopMusic>();
        Set(music, "_soundId", "Track2");
        Frames(1);
        Assert.False(music);
        var loop = Sources("Track2").Single(s => s.priority == 0);
        Assert.True(loop.loop);
        Assert.Same(m_music, loop.outputAudioMixerGroup);

        // UI sounds go to the UI group and are 2D, with spatialBlend 0.
        AudioService.PlayUISound("Boom");
        Assert.Same(m_ui, Sources("Boom")[0].outputAudioMixerGroup);
        Assert.Equal(0f, Sources("Boom")[0].spatialBlend);
    }

    /// <summary>
    /// Setting MasterVolume stores it under the PlayerPrefs key "MasterVolume;" as it stands. After
    /// the mixer is cleared and the prefs reloaded, a new service has pushed the saved values in
    /// decibels within three frames. A volume of 0 gives -1000 dB. The 1 s lerp to 0.8 sits between
    /// -7 and -5 dB after 30 frames and reaches 0 dB after 65.
    /// </summary>
    [Fact]
    public void VolumesAreSavedAndReachTheMixerInDecibels()
    {
        m_audio.MasterVolume = 0.4f;
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MasterVolume;"));

        m_mixer.m_floats.Clear();
        PlayerPrefs.Reload();
        var restarted = new AudioService();
        GameServices.Register<IAudioService>(restarted);
        Frames(3);
        Assert.Equal(-6.02f, m_mixer.m_floats["masterVolume"], 2);
        Assert.Equal(0f, m_mixer.m_floats["musicMasterVolume"], 3);
        Assert.Equal(1.94f, m_mixer.m_floats["sfxVolume"], 2);

        restarted.SFXVolume = 0f;
        Assert.Equal(-1000f, m_mixer.m_floats["sfxVolume"]);
        restarted.LerpSfxVolume(0.8f, 1f);
        Frames(30);
        Assert.InRange(m_mixer.m_floats["sfxVolume"], -7f, -5f);
        Frames(35);
        Assert.Equal(0f, m_mixer.m_floats["sfxVolume"], 3);

        restarted.SFXLowPassCutoutFrequency = 680;
        Assert.Equal(680f, m_mixer.m_floats["lowPassCutout"]);
    }

    /// <summary>
    /// No sound is played before the level has run about 3 s (170 frames). After 182 frames a hit
    /// at speed 3.75 plays Boom at volume 0.5, a slow stay contact adds nothing, and four hard hits
    /// in one frame leave three sources. Once those have ended (31 more frames), zero gravity lets
    /// the same slow stay contact make a sound.
    /// </summary>
    [Fact]
    public void ImpactNoiseScalesWithSpeedUpToItsCapAfterTheLevelSettles()
    {
        var box = new GameObject("Box");
        Set(box.AddComponent<ImpactNoise>(), "_impactAudioClip", "Boom");
        var hard = new Collision { relativeVelocity = new Vector3(0, 3.75f, 0) };
        Frames(170);
        box.SendMessage("OnCollisionEnter", hard, SendMessageOptions.DontRequireReceiver);
        Assert.Empty(Sources("Boom"));

        Frames(12);
        box.SendMessage("OnCollisionEnter", hard);
        Assert.Equal(0.5f, Sources("Boom")[0].volume, 3);
        box.SendMessage("OnCollisionStay", new Collision { relativeVelocity = new Vector3(0.4f, 0, 0) });
        Assert.Single(Sources("Boom"));
        for (int i = 0; i < 3; i++) box.SendMessage("OnCollisionEnter", hard);
        Assert.Equal(3, Sources("Boom").Length);

        Frames(31);
        LTGame.Instance.CurrentMode = LTGameMode.ZeroGravity;
        box.SendMessage("OnCollisionStay", new Collision { relativeVelocity = new Vector3(0.4f, 0, 0) });
        Assert.Single(Sources("Boom"));
    }

    /// <summary>
    /// Moving the body from y 0 to -1 between two stays splashes in once. Rising to -0.95 and
    /// leaving gives a drip but no splash out. The breaking chain plays its sound at its own
    /// position.
    /// </summary>
    [Fact]
    public void WaterSplashesByMovementAndABrokenJointSnaps()
    {
        var water = new GameObject("Water").AddComponent<WaterBodyAudio>();
        var body = new GameObject("Crouton");
        body.AddComponent<Rigidbody>();
        var collider = new GameObject("Crust").AddComponent<Collider>();
        collider.transform.SetParent(body.transform, false);
        water.SendMessage("OnTriggerStay", collider);
        body.transform.position = new Vector3(0, -1, 0);
        water.SendMessage("OnTriggerStay", collider);
        Assert.Single(Sources("WaterSplashIn"));
        body.transform.position = new Vector3(0, -0.95f, 0);
        water.SendMessage("OnTriggerExit", collider);
        Assert.Single(Sources("WaterDripping"));
        Assert.Empty(Sources("WaterSplashOut"));
        // A second collider of the body stays in the entry step: the next step still splashes.
        var crumb = new GameObject("Crumb").AddComponent<Collider>();
        crumb.transform.SetParent(body.transform, false);
        water.SendMessage("OnTriggerStay", collider);
        water.SendMessage("OnTriggerStay", crumb);
        Frames(1);
        body.transform.position = new Vector3(0, -2, 0);
        water.SendMessage("OnTriggerStay", crumb);
        water.SendMessage("OnTriggerStay", collider);
        Assert.Equal(2, Sources("WaterSplashIn").Length);

        var chain = new GameObject("Chain").AddComponent<JointBreakSound>();
        Set(chain, "_breakClip", "Boom");
        chain.SendMessage("OnJointBreak", 500f);
        Assert.Equal(chain.transform.position, Sources("Boom").Single().transform.position);
    }

    /// <summary>
    /// Records the object OnTrigger receives, so the test can see which target the listener passed
    /// on.
    /// </summary>
    class Recorder : AnimNotify
    {
        public GameObject Target;
        protected override void OnTrigger(GameObject target) { Target = target; }
    }

    /// <summary>
    /// The notify's target is the listener's Target. Only the Recorder listener counts (heard is 1,
    /// not 101), so a listener for the base AnimNotify type is not run for a Recorder. After
    /// Unlisten, the second event leaves heard at 1.
    /// </summary>
    [Fact]
    public void AnimationEventReachesTheNotifyHandlerAndItsListeners()
    {
        var listener = new GameObject("Toaster").AddComponent<AnimEventListener>();
        listener.Target = new GameObject("Lever");
        var notify = new GameObject("Notify").AddComponent<Recorder>();
        int heard = 0;
        Action onEvent = () => heard++;
        listener.Listen<Recorder>(onEvent);
        listener.Listen<AnimNotify>(() => heard += 100);

        listener.SendMessage("OnAnimEvent", new AnimationEvent { objectReferenceParameter = notify.gameObject });
        Assert.Same(listener.Target, notify.Target);
        Assert.Equal(1, heard);
        listener.Unlisten<Recorder>(onEvent);
        listener.SendMessage("NewEvent", new AnimationEvent { objectReferenceParameter = notify.gameObject });
        Assert.Equal(1, heard);
    }

    /// <summary>
    /// The bool is set at once by Trigger and cleared again within two frames.
    /// </summary>
    [Fact]
    public void AnimatorTriggerHoldsItsBoolForOneFrame()
    {
        var go = new GameObject("Door");
        var animator = go.AddComponent<Animator>();
        var trigger = go.AddComponent<AnimatorParamTrigger>();
        Set(trigger, "_animator", animator);
        trigger.Trigger("Open");
        Assert.True(animator.m_bools["Open"]);
        Frames(2);
        Assert.False(animator.m_bools["Open"]);
    }

    [Fact]
    public void PooledObjectIsSpawnedDespawnedAndSpawnedAgain()
    {
        var pool = new GameObject("Pool").AddComponent<GameObjectPool>();
        var members = new List<GameObject>();
        for (int i = 0; i < 2; i++)
        {
            var member = new GameObject("Bagel");
            member.SetActive(false);
            member.AddComponent<PooledObject>().Pool = pool;
            members.Add(member);
        }
        // Both private lists get their own copy of the two inactive members, so the pool starts
        // with both free.
        Set(pool, "m_allInstances", new List<GameObject>(members));
        Set(pool, "m_unallocatedInstances", new List<GameObject>(members));
        pool.Capacity = 2;

        var spawned = pool.Spawn(new Vector3(0, 1, 0));
        Assert.True(spawned.activeSelf);
        Assert.Equal(new Vector3(0, 1, 0), spawned.transform.position);
        spawned.GetComponent<PooledObject>().Recycle();
        // Recycled twice, it is free once: the next two spawns hand out two members.
        spawned.GetComponent<PooledObject>().Recycle();
        Assert.False(spawned.activeSelf);
        Assert.Equal(0, pool.AllocatedCount);

        // The recycled member comes back first; the second spawn hands out the other one, filling
        // the capacity of 2. DeSpawn of an object the pool does not own must throw exactly
        // Exception, since Assert.Throws does not accept subtypes.
        Assert.Same(spawned, pool.Spawn());
        Assert.NotSame(spawned, Assert.IsType<GameObject>(pool.Spawn()));
        Assert.Equal(pool.Capacity, pool.AllocatedCount);
        Assert.Throws<Exception>(() => pool.DeSpawn(new GameObject("Stranger")));
    }

    /// <summary>
    /// The overriding manager applies its fog settings and disables the other one. Of two managers
    /// with no override, exactly one stays enabled. With quality level 0 the light and the Glow
    /// object are off; the test expects level 5 to count as supported.
    /// </summary>
    [Fact]
    public void SkyAndQualityTogglesFollowTheirSettings()
    {
        var first = new GameObject("Sky").AddComponent<SkyboxManager>();
        Set(first, "overrideExistingSkyboxManager", true);
        Set(first, "fog", true);
        Set(first, "fogEnd", 50f);
        var second = new GameObject("Sky2").AddComponent<SkyboxManager>();
        Frames(1);
        Assert.True(RenderSettings.fog);
        Assert.Equal(50f, RenderSettings.fogEndDistance);
        Assert.False(second.EnableManager);
        UnityEngine.Object.DestroyImmediate(first.gameObject);
        UnityEngine.Object.DestroyImmediate(second.gameObject);
        var third = new GameObject("Sky3").AddComponent<SkyboxManager>();
        var fourth = new GameObject("Sky4").AddComponent<SkyboxManager>();
        Frames(1);
        Assert.NotEqual(third.EnableManager, fourth.EnableManager);

        var lamp = new GameObject("Lamp");
        var toggle = lamp.AddComponent<ToggleByQualitySetting>();
        toggle.SupportedQuality = new List<string> { "Fantastic" };
        toggle._components = new List<Behaviour> { lamp.AddComponent<Light>() };
        toggle._GOs = new List<GameObject> { new GameObject("Glow") };
        QualitySettings.s_level = 0;
        Frames(1);
        Assert.False(lamp.GetComponent<Light>().enabled);
        Assert.False(toggle._GOs[0].activeSelf);
        QualitySettings.s_level = 5;
        Frames(1);
        Assert.True(lamp.GetComponent<Light>().enabled);
    }

    /// <summary>
    /// FadeIn over 1 s has the image about half opaque after 30 frames and fully opaque after 62.
    /// The swipe effect writes 0.6 to the material's _Swipe for MinSwipe 0.2 and HorizontalSwipe
    /// 0.5.
    /// </summary>
    [Fact]
    public void OverlayFadesItsImageAndSwipeFeedsItsMaterial()
    {
        var go = new GameObject("Overlay");
        var image = go.AddComponent<UnityEngine.UI.Image>();
        var overlay = go.AddComponent<FullScreenOverlay>();
        Set(overlay, "OverlayImage", image);
        overlay.FadeIn(1f);
        Frames(30);
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        Frames(32);
        Assert.Equal(1f, image.color.a);

        var swipe = new GameObject("Camera").AddComponent<FullscreenScreenSwipePostEffect>();
        swipe.Material = new Material((Shader)null);
        swipe.MinSwipe = 0.2f;
        swipe.HorizontalSwipe = 0.5f;
        Frames(1);
        Assert.Equal(0.6f, swipe.Material.m_floats["_Swipe"], 4);
    }

    /// <summary>
    /// A is on after 40 frames while B is still off; B follows within 8 more frames.
    /// </summary>
    [Fact]
    public void DelayActivationSwitchesItsObjectsOnInTurn()
    {
        var a = new GameObject("A");
        var b = new GameObject("B");
        a.SetActive(false);
        b.SetActive(false);
        Set(new GameObject("Delay").AddComponent<DelayActivation>(), "GOs", new[] { a, b });
        Frames(40);
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);
        Frames(8);
        Assert.True(b.activeSelf);
    }
}
