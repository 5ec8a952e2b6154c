using System;
using UnityEngine;

/// <summary>
/// Counts game time down from its duration while running, and raises Expired once it runs out.
/// </summary>
public class CountdownTimer
{
    private bool m_running;

    public float Duration;

    public float ElapsedTime { get; private set; }

    public float RemainingTime
    {
        get { return Mathf.Max(0f, Duration - ElapsedTime); }
    }

    public event Action Expired;

    public CountdownTimer()
    {
    }

    public CountdownTimer(float duration)
    {
        Duration = duration;
    }

    /// <summary>
    /// Starts a count from the full duration.
    /// </summary>
    public void StartTimer()
    {
        ElapsedTime = 0f;
        m_running = true;
    }

    public void StopTimer()
    {
        m_running = false;
    }

    /// <summary>
    /// Starts the count again from the full duration; a running timer keeps running.
    /// </summary>
    public void Reset()
    {
        ElapsedTime = 0f;
    }

    public void Update()
    {
        if (!m_running)
        {
            return;
        }

        ElapsedTime += Time.deltaTime;
        if (ElapsedTime >= Duration)
        {
            ElapsedTime = Duration;
            m_running = false;
            if (Expired != null)
            {
                Expired();
            }
        }
    }
}
