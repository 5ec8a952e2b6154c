/*
 * A camera whose point of view is stored in a Transform, which defaults to its own transform in
 * Awake. OnPOVSet writes a POV into that transform and into Fov, and CalculatePOV reads it back.
 */
using UnityEngine;
using Engine;

public class TransformCamera : CameraBase 
{
    #region protected vars
    [SerializeField]
    private Transform _transform;
    #endregion protected vars

    #region private methods
    void Awake ()
    {
        if(_transform == null)
        {
            _transform = gameObject.transform;
        }
    }

    protected override void OnPOVSet (POV pov)
    {
        base.OnPOVSet (pov);
        // Moves _transform, which is this object's own transform unless another one was
        // assigned.
        _transform.position = pov.Position;
        _transform.rotation = pov.Orientation;
        Fov = pov.FOV;
    }

    protected override POV CalculatePOV ()
    {
        // The Fov field, 60 by default, is returned as-is.
        return new POV (_transform.position, _transform.rotation, Fov);
    }

    public float Fov = 60;

    #endregion private methods
}
