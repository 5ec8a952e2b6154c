using UnityEngine;

public class AudioDestroyWhenFinished : MonoBehaviour
{
    AudioSource _source = null;

    void Update()
    {
        // Also fires on pause, since a paused source reports not playing.
        if (_source == null || !_source.isPlaying)
            GameObject.Destroy(gameObject);
    }

    public static void Create(GameObject parent, AudioSource source)
    {
        var dc = parent.AddComponent<AudioDestroyWhenFinished>();
        dc._source = source;
    }
}
