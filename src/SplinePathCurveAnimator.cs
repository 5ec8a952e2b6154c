/*
 * Places an object along a Curvy spline through AlignToSpline, shaped by a displacement curve.
 * Setting Phase evaluates the curve and divides by its time span to get AlignToSpline.Position,
 * and Path keeps both components on the same spline.
 */
using UnityEngine;
using FluffyUnderware.Curvy;

[ExecuteInEditMode]
[RequireComponent( typeof( AlignToSpline ) )]
public class SplinePathCurveAnimator : MonoBehaviour {

    // MEMBERS:

    [SerializeField] private AlignToSpline m_alignToSpline;

    [SerializeField] private CurvySplineBase _motionPath;
    [Range( 0f, 1f )] public float EditorPreviewPhase;
    [SerializeField] AnimationCurve _displacementCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    // PROPERTIES:

    public CurvySplineBase Path {

        get {

            return _motionPath;
        }

        set {

            _motionPath = value;

            m_alignToSpline.Spline = value;
        }
    }

    public float Phase {

        get {

            Keyframe LastKey = _displacementCurve.keys [ _displacementCurve.keys.Length - 1 ];

            // The getter rescales Position without inverting the curve; with the default linear
            // curve the span is 1, so both directions pass the value through.
            return m_alignToSpline.Position * ( LastKey.time - _displacementCurve.keys [ 0 ].time );
        }

        set {

            Keyframe LastKey = _displacementCurve.keys [ _displacementCurve.keys.Length - 1 ];

            // Needs at least two keys with distinct times, since the span between the first and
            // last key is the divisor.
            m_alignToSpline.Position = _displacementCurve.Evaluate( value ) / ( LastKey.time - _displacementCurve.keys [ 0 ].time );
        }
    }

    // RUNTIME METHODS:

    void Awake() {

        // Position is set in Relative mode and orientation is left alone, so only the object's
        // placement is driven.
        m_alignToSpline.Mode = AlignToSpline.AlignMode.Relative;
        m_alignToSpline.SetOrientation = false;
        m_alignToSpline.Spline = _motionPath;
    }
}
