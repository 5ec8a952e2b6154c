/*
 * Starts a looping 2D sound once the audio service is available, then removes this component.
 */
using System.Collections;
using UnityEngine;

public class Loop2DSound : MonoBehaviour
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
            handle.Loop = true;
        }
        else
        {
            Debug.LogWarning("Missing 2D sound \"" + _soundId + "\"");
        }

        // Only this component is destroyed, not its game object, after one play attempt.
        Destroy(this);
    }
}
