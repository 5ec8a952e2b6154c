/*
 * Plays an AudioSequence as 2D sounds, one node after another, from a coroutine, and repeats the
 * whole list while Loop is set. Each clip runs in its own coroutine, which signals the main
 * routine shortly before the clip ends and then cleans up its handle. Stop cuts the current clip
 * and ends every coroutine.
 */
using Assets.Scripts.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class AudioSequencePlayer: MonoBehaviour
{
    public AudioMixerGroup MixerGroup;
    public bool Loop;

    private IAudioHandle m_activeNode;
    private bool m_interrupted;
    
    /// <summary>
    /// Matches Unity's default AudioSource priority.
    /// </summary>
    public int Priority = 128;

    public void Play(AudioSequence sequence)
    {
        StartCoroutine(PlayRoutine(sequence));
    }

    public void Stop()
    {
        if (m_activeNode != null)
        {
            m_activeNode.Stop();
            m_activeNode.Destroy();
            m_activeNode = null;
            StopAllCoroutines();
        }
        m_interrupted = true;
    }

    IEnumerator PlayRoutine(AudioSequence sequence)
    {
        m_interrupted = false;
        
        do
        {
            foreach (var node in sequence.Nodes)
            {
                bool finished = false;

                StartCoroutine(PlayClip(node, () => finished = true));

                while (!finished) yield return null;

                if (m_interrupted)
                    yield break;
            }
        } while (Loop);

        Stop();
    }

    IEnumerator PlayClip(AudioSequenceNode node, System.Action onFinished)
    {
        IAudioService service = GameServices.Get<IAudioService>();

        IAudioHandle handle = service.Play2DSound(node.ClipId);
        handle.DontDestroyWhenFinished();

        handle.Loop = node.IsLooping;

        handle.MixerGroup = MixerGroup;
        handle.Priority = Priority;
        m_activeNode = handle;

        // Signals the next node once 0.05 s remain, so clips overlap slightly. A looping clip
        // never signals, so the sequence waits on it until Stop.
        while(handle.IsPlaying && (handle.Loop || handle.RemainingTime > 0.05f))
        {
            yield return null;
        }
        
        onFinished.SafeInvoke();

        while(handle.IsPlaying)
        {
            yield return null;
        }

        handle.Destroy();
    }
}
