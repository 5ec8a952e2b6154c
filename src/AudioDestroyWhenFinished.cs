using UnityEngine;

public class AudioDestroyWhenFinished : MonoBehaviour
{
    AudioSource _source = null;

    void Update()
    {
        // A paused source reports not playing but keeps its playback position.
        if (_source == null || (!_source.isPlaying && _source.time == 0f))
            GameObject.Destroy(gameObject);
    }

    public static void Create(GameObject parent, AudioSource source)
    {
        var dc = parent.AddComponent<AudioDestroyWhenFinished>();
        dc._source = source;
    }
}
