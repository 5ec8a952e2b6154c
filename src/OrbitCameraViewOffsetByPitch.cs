/*
 * Each frame maps ViewAngle.x linearly over _pitchRange (45 in 0–180 gives 0.25) and writes the
 * curve's output to ScreenViewOffset.y.
 */
using UnityEngine;

public class OrbitCameraViewOffsetByPitch : MonoBehaviour
{
    [SerializeField]
    private OrbitCamera _camera;
    [SerializeField]
    private AnimationCurve _xOffsetCurve = AnimationCurve.Linear ( 0f, 0f, 1f, 0f );
    [SerializeField]
    private Vector2 _pitchRange = new Vector2 ( 0f, 180f );

    void Update()
    {
        float v = ( _camera.ViewAngle.x - _pitchRange.x ) / ( _pitchRange.y - _pitchRange.x );
        _camera.ScreenViewOffset.y = _xOffsetCurve.Evaluate ( v );
    }
}
