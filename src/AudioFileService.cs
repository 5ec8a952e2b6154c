/*
 * On Awake, builds a table from sound id to the AudioFile variants found under this object, where
 * the id is each variant's GameObject name, and then hands out a weighted random variant for an
 * id. Weights work by repeating a variant in its id's array, so picking a uniform index gives
 * weighted odds. The child objects are then deactivated, and AudioHandle copies their clip and
 * settings into a new AudioSource rather than playing them in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

interface IAudioFileService : IGameService
{
    AudioMixer AudioMixer { get; }

    AudioMixerGroup SoundEffectsGroup { get; }
    AudioMixerGroup MusicGroup { get; }
    AudioMixerGroup UISoundsGroup { get; }

    IAudioFile GetRandomAudioFile(string audioFileId);
}

public class AudioFileService : MonoBehaviour, IAudioFileService, IService
{
    [SerializeField] AudioMixer _mixer;
    [SerializeField] AudioMixerGroup _sfx;
    [SerializeField] AudioMixerGroup _music;
    [SerializeField] AudioMixerGroup _ui;

    public AudioMixer AudioMixer { get { return _mixer;  } }

    public AudioMixerGroup SoundEffectsGroup { get { return _sfx; } }
    public AudioMixerGroup MusicGroup { get { return _music; } }
    public AudioMixerGroup UISoundsGroup { get { return _ui; } }

    readonly Dictionary<string, AudioFile[]> _files = new Dictionary<string, AudioFile[]>();

    void Awake()
    {
        // Without includeInactive, GetComponentsInChildren returns only components on active
        // objects, so variants that are already inactive when Awake runs are not registered.
        var audioFiles = GetComponentsInChildren<AudioFile>();
        var reportedDuplicates = new HashSet<string>();

        var gameObjectsById = new Dictionary<string, GameObject>();
        var audioFilesById = new Dictionary<string, LinkedList<AudioFile>>();

        foreach (var audioFile in audioFiles)
        {
            var go = audioFile.gameObject;
            var id = go.name;

            if (audioFile.AudioClip == null)
            {
                Debug.LogWarning("AudioFileService: AudioFile with id \"" + id + "\" has null AudioClip");
            }

            if (gameObjectsById.ContainsKey(id))
            {
                // Variants on different GameObjects that share a name are merged under one id,
                // with one warning per id. Several AudioFile components on the same GameObject
                // join its list with no warning.
                if (go != gameObjectsById[id] && !reportedDuplicates.Contains(id))
                {
                    Debug.LogWarning("AudioFileService: multiple entries with id \"" + id + "\"");
                    reportedDuplicates.Add(id);
                }
            }
            else
            {
                // An id whose variants all have weight 0 still gets an entry. Its array is then
                // empty, and lookup returns null for it.
                audioFilesById.Add(id, new LinkedList<AudioFile>());
                gameObjectsById.Add(id, go);
            }

            // Adds the variant weight times. Weights 1 and 3 give a four-slot array in which the
            // second variant is picked 3 times in 4. Zero or negative weights add nothing.
            for (int i = 0; i < audioFile.RandomSelectionWeight; i++)
            {
                audioFilesById[id].AddLast(audioFile);
            }
        }

        foreach (var keyValuePair in audioFilesById)
        {
            this._files[keyValuePair.Key] = audioFilesById[keyValuePair.Key].ToArray();
        }

        //Disable all audio files so they dont play randomly
        foreach(Transform audioFile in transform)
        { 
            audioFile.gameObject.SetActive(false);
        }
    }

    public IAudioFile GetRandomAudioFile(string audioFileId)
    {
        IAudioFile res = null;

        if (!this._files.ContainsKey(audioFileId))
        {
            Debug.LogWarning("AudioFileService: Looking up inexistant sound: \"" + audioFileId + "\"");
            return null;
        }

        var files = this._files[audioFileId];
        if (files.Length == 0)
        {
            return null;
        }
        // Integer Random.Range excludes its upper bound, so the index falls in 0..Length-1.
        res = files[UnityEngine.Random.Range(0, files.Length)];

        return res;
    }
}
