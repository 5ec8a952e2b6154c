using System;
using Engine;

/// <summary>
/// Shows one camera at a time: it blends from the view it shows to a new camera over a duration,
/// or plays a TransitionCamera through to that camera's target.
/// </summary>
public class SimpleCameraBlender : CameraBase
{
    private POV m_fromPOV;
    private float m_duration;
    private float m_elapsed;
    private Action m_onTransitioned;
    private TransitionCamera m_via;

    public bool IsTransitioning { get; private set; }

    public CameraBase DestinationCamera { get; private set; }

    public void TransitionTo(CameraBase camera, float duration)
    {
        TransitionTo(camera, duration, null);
    }

    /// <summary>
    /// Blends from the view now shown to the camera; onTransitioned is called once it is reached.
    /// </summary>
    public void TransitionTo(CameraBase camera, float duration, Action onTransitioned)
    {
        m_fromPOV = POV != null ? POV.Clone() : null;
        m_via = null;
        DestinationCamera = camera;
        m_duration = duration;
        m_elapsed = 0.0f;
        m_onTransitioned = onTransitioned;
        IsTransitioning = true;
    }

    /// <summary>
    /// Plays the transition camera to its target; refused (false) while another transition runs.
    /// </summary>
    public bool TransitionVia(TransitionCamera transition, Action onTransitioned)
    {
        if (IsTransitioning)
        {
            return false;
        }

        m_via = transition;
        DestinationCamera = transition.TargetCamera;
        IsTransitioning = true;
        transition.Transition(() =>
        {
            m_via = null;
            IsTransitioning = false;
            onTransitioned.SafeInvoke();
        });
        return true;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (IsTransitioning && m_via == null)
        {
            m_elapsed += UnityEngine.Time.deltaTime;
            if (m_elapsed >= m_duration)
            {
                IsTransitioning = false;
                Action onTransitioned = m_onTransitioned;
                m_onTransitioned = null;
                onTransitioned.SafeInvoke();
            }
        }
    }

    protected override POV CalculatePOV()
    {
        if (m_via != null)
        {
            return m_via.POV;
        }

        if (DestinationCamera == null)
        {
            return null;
        }

        POV to = DestinationCamera.POV;
        return IsTransitioning && m_fromPOV != null && to != null ? POV.Blend(m_fromPOV, to, m_elapsed / m_duration) : to;
    }
}
