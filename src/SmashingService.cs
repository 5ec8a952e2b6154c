/*
 * Limits how fast queued objects are smashed. QueueSmash adds a target and callback to a
 * first-in-first-out queue and runs Update at once; each Update smashes at most one target, and
 * only while the game is playable and fewer than _smashesPerInterval smashes are logged within the
 * last _minSmashInterval seconds. Start logs the level-load time, which counts like a smash.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class SmashingService : MonoBehaviour, IService, IGameService
{
    [SerializeField]
    private float _smashesPerInterval = 3;

    [SerializeField]
    private float _minSmashInterval = 2;

    private Queue<KeyValuePair<Smashable, Action>> m_pendingSmashables
        = new Queue<KeyValuePair<Smashable, Action>>();

    private History<float> m_smashLog = new History<float>(10);

    public void QueueSmash(Smashable smashable, Action onSmashed = null)
    {
        m_pendingSmashables.Enqueue(new KeyValuePair<Smashable, Action>(smashable, onSmashed));
        Update();
    }

    void Start()
    {
        m_smashLog.Store(Time.timeSinceLevelLoad);
    }

    void Update()
    {
        if (!GameManager.Instance.Playable) return;

        // With defaults 3 and 2, smashes at 0.0, 0.5 and 1.0 s block the queue until 2.0 s, when
        // 0.0 is no longer less than 2 s old.
        float smashesInLast = m_smashLog.Entries == null
            ? 0
            : m_smashLog.Entries.Count(f => Time.timeSinceLevelLoad
                - f < _minSmashInterval);
        if(smashesInLast < _smashesPerInterval && m_pendingSmashables.Count > 0)
        {
            var smashable = m_pendingSmashables.Dequeue();
            // A null or destroyed target is dequeued and dropped, without running its callback or
            // logging a smash.
            if(smashable.Key != null)
            {
                smashable.Key.Smash();
                smashable.Value.SafeInvoke();
                m_smashLog.Store(Time.timeSinceLevelLoad);
            }
        }
    }

    public void RestartService()
    {
        m_pendingSmashables.Clear();
        m_smashLog.Clear();
    }
}
