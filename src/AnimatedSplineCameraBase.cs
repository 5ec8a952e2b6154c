using System;
using UnityEngine;

/// <summary>
/// Plays a spline camera's move; setting HasCompleted to true raises Completed.
/// </summary>
public abstract class AnimatedSplineCameraBase : Engine.CameraBase
{
    public Engine.SplineCamera Camera;

    public event Action<AnimatedSplineCameraBase> Completed;

    private bool m_hasCompleted;

    public bool HasCompleted
    {
        get { return m_hasCompleted; }
        set
        {
            m_hasCompleted = value;
            if (value && Completed != null)
            {
                Completed(this);
            }
        }
    }

    public abstract void Play();

    public abstract void Pause();

    public abstract void Stop();
}
