/*
 * Holds the settings for one variant of a named sound: its clip, its random volume and pitch
 * ranges, its 3D rolloff and a weight for random selection. AudioFileService groups these
 * components by GameObject name, and AudioHandle reads them through IAudioFile when it builds an
 * AudioSource.
 */
using UnityEngine;

public interface IAudioFile
{
    AudioClip AudioClip { get; }
    float MinVolume { get; }
    float MaxVolume { get; }
    float MinPitch { get; }
    float MaxPitch { get; }
    float RolloffMinimumDistance { get; }
    float RolloffMaximumDistance { get; }
    AudioRolloffMode RolloffMode { get; }
}

public class AudioFile : MonoBehaviour, IAudioFile
{
    [SerializeField] private AudioClip _clip = null;
    [SerializeField] private AudioRolloffMode _rolloffMode = AudioRolloffMode.Logarithmic;
    
    /// <summary>
    /// Each play picks a volume from this range, with both ends included.
    /// </summary>
    [Range(0,1), SerializeField] private float _minVolume = 0.8f;
    [Range(0, 1), SerializeField] private float _maxVolume = 1.0f;

    /// <summary>
    /// Pitch multiplier range; the defaults vary playback speed by up to 20% either way.
    /// </summary>
    [SerializeField] private float _minPitch = 0.8f;
    [SerializeField] private float _maxPitch = 1.2f;

    /// <summary>
    /// Number of copies of this variant that AudioFileService puts in its lookup array; 0 keeps the
    /// variant out of random choice.
    /// </summary>
    [SerializeField] private int _randomSelectionWeight = 1;

    [SerializeField] private float _rolloffMinimumDistance2 = 10f;
    [SerializeField] private float _rolloffMaximumDistance = 500f;

    public AudioClip AudioClip { get { return _clip; } }
    public float MinVolume { get { return _minVolume; } }
    public float MaxVolume { get { return _maxVolume; } }
    public float MinPitch { get { return _minPitch; } }
    public float MaxPitch { get { return _maxPitch; } }

    public float RolloffMinimumDistance { get { return _rolloffMinimumDistance2; } }
    public float RolloffMaximumDistance { get { return _rolloffMaximumDistance; } }
    public AudioRolloffMode RolloffMode { get { return _rolloffMode; } }

    void Awake()
    {
        EnsureRandomSelectionWeightPositive();
    }

    void EnsureRandomSelectionWeightPositive()
    {
        if (_randomSelectionWeight < 0)
        {
            Debug.LogWarning("AudioFile \"" + this.gameObject.name + " has negative random selection weight");
            _randomSelectionWeight = 0;
        }
    }

    public int RandomSelectionWeight { get { return _randomSelectionWeight; } }
}
