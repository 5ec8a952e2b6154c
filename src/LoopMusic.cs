/*
 * Starts a 2D sound once the audio service exists. If the sound starts, it is routed to the music
 * mixer group from the audio file service, given priority 0 and set to loop.
 */
using System.Collections;
using UnityEngine;

public class LoopMusic : MonoBehaviour
{
    [SerializeField]
    private string _soundId;
    protected void Start()
    {
        StartCoroutine(Play());
    }

    public IEnumerator Play()
    {
        var service = GameServices.Get<IAudioService>();
        // Polls once per frame until GameServices returns an audio service.
        while (service == null)
        {
            yield return null;
            service = GameServices.Get<IAudioService>();
        }

        var handle = service.Play2DSound(_soundId);
        if (handle.Active)
        {
            var afService = GameServices.Get<IAudioFileService>();
            handle.MixerGroup = afService.MusicGroup;
            handle.Priority = 0;
            handle.Loop = true;
        }
        else
        {
            Debug.LogWarning("Missing music \"" + _soundId + "\"");
        }

        // Removes only this component after its single attempt, whether or not the sound started.
        Destroy(this);
    }
}
