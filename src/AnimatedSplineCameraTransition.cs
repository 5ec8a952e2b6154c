/*
 * Plays a spline camera animation as a camera transition. Transition subscribes a handler to the
 * spline camera's Completed event and starts playback; the handler calls onComplete and then
 * unsubscribes itself, so it fires once per call. CalculatePOV returns a clone of the spline
 * camera's POV, and Reset stops the animation.
 */
using System;
using Engine;
using UnityEngine;

public class AnimatedSplineCameraTransition : TransitionCamera
{
    [SerializeField] private AnimatedSplineCameraBase _camera;
    [SerializeField] private CameraBase _target;

    [ExposedMethod("Transition")] public string TestTransition = "Test Transition";

    public override void Transition(Action onComplete)
    {
        // The delegate is declared as null first so that the lambda can refer to it when it
        // removes itself from Completed.
        Action<AnimatedSplineCameraBase> callback = null;

        callback = delegate(AnimatedSplineCameraBase cameraBase)
        {
            if (onComplete != null)
            {
                onComplete();    
            }

            _camera.Completed -= callback;
        };

        _camera.Completed += callback;

        _camera.Play();
    }

    protected override POV CalculatePOV()
    {
        return _camera.POV.Clone();
    }

    public override CameraBase TargetCamera
    {
        get { return _target; }
    }

    public override void Reset()
    {
        _camera.Stop();
    }
}
