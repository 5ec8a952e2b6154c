/*
 * Plays one sound and lets callers control it afterwards. Each constructor calls LoadFile once.
 * LoadFile picks a variant from IAudioFileService, creates a GameObject with a configured
 * AudioSource, starts it, and attaches AudioDestroyWhenFinished so the object removes itself when
 * playback ends. If no variant is found, no object is created and the handle stays inactive. After
 * the object is destroyed, Unity's null comparison makes _source read as null, so Active,
 * IsPlaying, Duration, Progress and RemainingTime fall back to false or zero.
 */
using Assets.Scripts.Core;
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AudioHandle : IAudioHandle
{
    bool _initialized;

    GameObject _parent;
    AudioSource _source;
    string _name;

    public AudioHandle(string name)
    {
        // spatialBlend 0 makes the sound fully 2D; the other constructors use 1 for fully 3D.
        if (LoadFile(name))
            _source.spatialBlend = 0;
    }

    public AudioHandle(string name, Vector3 pos)
    {
        if (LoadFile(name))
        {
            _source.spatialBlend = 1;
            _parent.transform.position = pos;
        }
    }

    public AudioHandle(string name, Transform target)
    {
        if (LoadFile(name))
        {
            _source.spatialBlend = 1;
            AudioFollowTransform.Create(_parent, target);
        }
    }

    public bool IsPlaying
    {
        get
        {
            return _source != null && _source.isPlaying;
        }
    }

    public float Duration
    {
        get
        {
            return (_source != null) ? _source.clip.length : 0.0f;
        }
    }

    public float Progress
    {
        get
        {
            // Fraction of the clip played: 1.5 s into a 3 s clip gives 0.5.
            return (_source != null) ? (_source.time / _source.clip.length) : 0.0f;
        }
        set
        {
            // Values outside 0..1 are clamped first, so 1.2 seeks to the end of the clip.
            Source.time = Mathf.Clamp01(value) * _source.clip.length;
        }
    }

    public float RemainingTime
    {
        get
        {
            return (_source != null) ? (_source.clip.length - _source.time) : 0.0f;
        }
    }

    AudioSource Source { get { return _source; } }
    GameObject Parent { get { return _parent; } }

    bool LoadFile(string name)
    {
        if (_initialized)
            throw new Exception("AudioHandle is being initialized more than once");

        _initialized = true;
        _name = name;

        var sound = GameServices.Get<IAudioFileService>().GetRandomAudioFile(_name);

        if (sound != null)
        {
            _parent = new GameObject("Sound - " + _name);

            _source = _parent.AddComponent<AudioSource>();

            _source.clip = sound.AudioClip;
            // Volume and pitch get fresh random values from the variant's ranges on each play.
            _source.volume = UnityEngine.Random.Range(sound.MinVolume, sound.MaxVolume);
            _source.pitch = UnityEngine.Random.Range(sound.MinPitch, sound.MaxPitch);
            _source.outputAudioMixerGroup = GameServices.Get<IAudioFileService>().SoundEffectsGroup;
            // Doppler is off, so a moving source or listener does not bend the pitch.
            _source.dopplerLevel = 0;

            _source.minDistance = sound.RolloffMinimumDistance;
            _source.maxDistance = sound.RolloffMaximumDistance;
            _source.rolloffMode = sound.RolloffMode;

            _source.Play();

            // The object is destroyed on a later Update, once the source has stopped and its time
            // is back at zero.
            AudioDestroyWhenFinished.Create(_parent, _source);
        }
        else
        {
            return false;
        }

        return true;
    }

    public void Stop()
    {
        if (Source != null && Source.isPlaying)
            Source.Stop();
    }

    public void TogglePause()
    {
        // Pause keeps the playback position and Play resumes from it. The auto-destroy component
        // leaves a paused source alone because its time is not zero.
        if (Source.isPlaying)
            _source.Pause();
        else
            _source.Play();
    }

    public void Destroy()
    {
        GameObject.Destroy(_parent);
    }

    public bool Loop
    {
        get { return Source.loop; }
        set { Source.loop = value; }
    }

    public bool Active
    {
        get { return _source != null; }
    }

    public float Volume
    {
        get { return Source.volume; }
        set { Source.volume = value; }
    }

    public int Priority
    {
        get { return Source.priority; }
        set { Source.priority = value; }
    }

    public float Pitch
    {
        get { return Source.pitch; }
        set { Source.pitch = value; }
    }

    public AudioMixerGroup MixerGroup
    {
        get
        {
            return Source.outputAudioMixerGroup;
        }
        set
        {
            Source.outputAudioMixerGroup = value;
        }
    }

    public void MoveTo(Vector3 pos)
    {
        Parent.transform.position = pos;
    }

    /// <summary>
    /// Removes the auto-destroy component, so the caller must call Destroy when done.
    /// </summary>
    public void DontDestroyWhenFinished()
    {
        GameObject.Destroy(Parent.GetComponent<AudioDestroyWhenFinished>());
    }

    public void DontDestroyOnLoad()
    {
        GameObject.DontDestroyOnLoad(Parent);
    }

    public void AddDestroyCallback(Action callback)
    {
        // With no sound object there is nothing to destroy later, so the callback runs right away.
        if (!Active)
        {
            callback();
            return;
        }
        
        AudioDestroyCallback.Create(_parent, callback);
    }
}
