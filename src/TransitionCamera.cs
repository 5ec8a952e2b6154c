using System;
using Engine;

/// <summary>
/// A camera that carries the view from one camera to another, then reports that it is done.
/// </summary>
public abstract class TransitionCamera : CameraBase
{
    /// <summary>
    /// The camera the view ends on.
    /// </summary>
    public abstract CameraBase TargetCamera { get; }

    /// <summary>
    /// Starts the transition; onComplete is called when it ends.
    /// </summary>
    public abstract void Transition(Action onComplete);

    /// <summary>
    /// Puts the transition back to its start.
    /// </summary>
    public abstract void Reset();
}
