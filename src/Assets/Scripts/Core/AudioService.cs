/*
 * Plays named sounds and keeps the master, SFX and music volumes in PlayerPrefs and in the shared
 * audio mixer. Each Play method only builds an AudioHandle, which loads a random variant through
 * IAudioFileService and starts it. Callers keep the returned handle to control the sound
 * afterwards. Volume setters clamp and save the value, then write it to the mixer in decibels.
 * UpdateService, when the service container calls it, finishes initialisation once enough frames
 * have passed and reapplies the SFX volume every frame, so tweened changes reach the mixer.
 */
using Assets.Scripts.Core;
using Holoville.HOTween;
using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Allows playing sound globally. This interface primarily exists so it can be
/// swapped out / mocked for testing / etc. To get an instance, use 
/// GameServices.Get&lt;IAudioService&gt;();
/// </summary>
public interface IAudioService : IGameService
{
    IAudioHandle Play2DSound(string name);
    IAudioHandle Play3DSoundAtPosition(string name, Vector3 pos);
    IAudioHandle Play3DSoundAtPosition(string name, Vector3 pos, bool loop);
    IAudioHandle Play3DSoundFollowingTransform(string name, Transform t);
    IAudioHandle Play3DSoundFollowingTransform(string name, Transform t, bool loop);
    void LerpSfxVolume(float value, float time);
    float SFXVolume { set; }
    float SFXLowPassCutoutFrequency { set; }
}

namespace Assets.Scripts.Core
{
    /// <summary>
    /// Gives service users some control over playing sounds. 
    /// </summary>
    public interface IAudioHandle
    {
        bool IsPlaying { get; }
        float Duration { get; }
        float Progress { get; set; }
        float RemainingTime { get; }

        void Stop();
        void TogglePause();
        void Destroy();
        void DontDestroyWhenFinished();
        void DontDestroyOnLoad();

        void AddDestroyCallback(Action callback);

        bool Loop { get; set; }

        // if the sound has finished playing, or disposed, then Active == false
        bool Active { get; }

        // these parameters can also be changed after Play...() has been called.
        float Volume { get; set; }
        int Priority { get; set; }
        float Pitch { get; set; }
        AudioMixerGroup MixerGroup { get; set; }
        void MoveTo(Vector3 pos);
    }
}

/// <summary>
/// Handles looking up and playing a sound. 
///
/// The main benefit of this class is having one interface for playing all sounds, so that the 
/// implementation can be swapped out.
/// 
/// Also, this implementation allows controlling the sounds after they've been played.
/// </summary>
public class AudioService : IAudioService, IService, IUpdatableService
{
    /// <summary>
    /// Keys under which the three user volumes are saved in PlayerPrefs; the getters read them back
    /// clamped to 0..1, with StartingVolume as the default.
    /// </summary>
    private const string MasterVolumeSaveId = "MasterVolume;";
    private const string SFXMasterVolumeSaveId = "SFXMasterVolume;";
    private const string MusicMasterVolumeSaveId = "MusicMasterVolume;";

    /// <summary>
    /// Names of exposed mixer parameters that SetMixerVolume writes decibel values to.
    /// </summary>
    private const string SFXVolumeAudioMixerId = "sfxVolume";
    private const string MasterVolumeAudioMixerId = "masterVolume";
    private const string SFXMasterVolumeAudioMixerId = "sfxMasterVolume";
    private const string MusicMasterVolumeAudioMixerId = "musicMasterVolume";

    /// <summary>
    /// Level that maps to 0 dB on the mixer; also the default for every saved volume.
    /// </summary>
    private const float StartingVolume = 0.8f;
    /// <summary>
    /// Public so the tween in LerpSfxVolume can drive it by name; UpdateService copies it into the
    /// mixer each frame.
    /// </summary>
    public float sfxVolume = 1;

    private int m_createFrame;

    public bool Initialised { get; private set; }

    public void Init()
    {
        // Returns early until the frame count is at least 2 past construction; UpdateService keeps
        // calling Init until this check passes.
        if (Time.frameCount - m_createFrame < 2)
            return;

        // Each self-assignment reads the saved value and writes it back, which also pushes it to
        // the mixer.
        MusicMasterVolume = MusicMasterVolume;
        SFXMasterVolume = SFXMasterVolume;
        MasterVolume = MasterVolume;
        sfxVolume = 1;

        Initialised = true;
    }

    public AudioService()
    {
        m_createFrame = Time.frameCount; 
    }

    public float MasterVolume
    {
        get
        {
            return Mathf.Clamp01(PlayerPrefs.GetFloat(MasterVolumeSaveId, StartingVolume));
        }
        set
        {
            SetVolume(value, MasterVolumeSaveId, MasterVolumeAudioMixerId);
        }
    }

    public float SFXMasterVolume
    {
        get
        {
            return Mathf.Clamp01(PlayerPrefs.GetFloat(SFXMasterVolumeSaveId, StartingVolume));
        }
        set
        {
            SetVolume(value, SFXMasterVolumeSaveId, SFXMasterVolumeAudioMixerId);
        }
    }

    public float SFXVolume
    {
        set
        {
            sfxVolume = value;
            SetMixerVolume(value, SFXVolumeAudioMixerId);
        }
    }

    public float SFXLowPassCutoutFrequency 
    {
        set
        {
            // Writes the exposed "lowPassCutout" parameter on the mixer reached through the
            // sound-effects group, not through AudioMixer.
            IAudioFileService sound = GameServices.Get<IAudioFileService>();
            var mixerGrp = sound.SoundEffectsGroup;

            AudioMixer sfxMixer = mixerGrp.audioMixer;
            sfxMixer.SetFloat("lowPassCutout", value);
        }
    }
    
    public float MusicMasterVolume
    {
        get
        {
            return Mathf.Clamp01(PlayerPrefs.GetFloat(MusicMasterVolumeSaveId, StartingVolume));
        }
        set
        {
            SetVolume(value, MusicMasterVolumeSaveId, MusicMasterVolumeAudioMixerId);
        }
    }

    public void LerpSfxVolume(float value, float time)
    {
        // Tweens the member named "sfxVolume" (the public field, not the SFXVolume setter)
        // linearly over time seconds; the mixer follows only because UpdateService reapplies that
        // field every frame.
        TweenParms tp = new TweenParms();
        tp.Prop(SFXVolumeAudioMixerId, value);
        tp.Ease(EaseType.Linear);
        HOTween.To(this, time, tp);
    }

    private static void SetMixerVolume(float value, string audioMixerId)
    {
        // Converts a 0..1 level to decibels relative to StartingVolume: 0.8 gives 0 dB, 0.4 about
        // -6.02 dB and 1.0 about +1.94 dB. Zero or less maps to -1000 dB instead of taking the log
        // of zero.
        float relativeValue = value / StartingVolume;
        float mixerVolume = (value > 0.0f) ? 20 * Mathf.Log10(relativeValue) : -1000.0f;

        GameServices.Get<IAudioFileService>().AudioMixer.SetFloat(audioMixerId, mixerVolume);
    }

    private static void SetVolume(float value, string volumeSaveId, string audioMixerId)
    {
        // The clamped value is what gets saved, and PlayerPrefs.Save writes it out at once.
        var clampedValue = Mathf.Clamp01(value);
        PlayerPrefs.SetFloat(volumeSaveId, clampedValue);
        PlayerPrefs.Save();
        
        SetMixerVolume(value, audioMixerId);
    }

    public IAudioHandle Play2DSound(string name)
    {
        AudioHandle handle = new AudioHandle(name);
        return handle;
    }

    public IAudioHandle Play3DSoundAtPosition(string name, Vector3 pos)
    {
        AudioHandle handle = new AudioHandle(name, pos);
        return handle;
    }

    public IAudioHandle Play3DSoundAtPosition(string name, Vector3 pos, bool loop)
    {
        AudioHandle handle = new AudioHandle(name, pos);

        handle.Loop = loop;
        return handle;
    }

    public IAudioHandle Play3DSoundFollowingTransform(string name, Transform t)
    {
        AudioHandle handle = new AudioHandle(name, t);
        return handle;
    }

    public IAudioHandle Play3DSoundFollowingTransform(string name, Transform t, bool loop)
    {
        AudioHandle handle = new AudioHandle(name, t);

        handle.Loop = loop;
        return handle;
    }

    #region IUpdatableService implementation

    public void UpdateService()
    {
        if (!Initialised)
            Init();

        // Pushes the possibly tweened sfxVolume to the mixer every frame.
        this.SFXVolume = sfxVolume;
    }

    #endregion

    /// <summary>
    /// Plays a 2D sound and routes it to the UI mixer group instead of the default sound-effects
    /// group. The group is set only on an active handle, because a handle whose id found no file
    /// has no AudioSource to change.
    /// </summary>
    public static IAudioHandle PlayUISound(string sound)
    {
        var audio = GameServices.Get<IAudioService>();
        var handle = audio.Play2DSound(sound);
        var fileservice = GameServices.Get<IAudioFileService>();

        if (handle.Active)
        {
            handle.MixerGroup = fileservice.UISoundsGroup;
        }

        return handle;
    }
}
