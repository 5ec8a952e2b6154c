/*
 * A segment of road holds a spline, front and rear connector transforms, and links to the
 * neighbouring segments that DynamicRoad chains and recycles. Attaching repositions the other
 * segment by its opposite connector against this segment's connector. It sets only this segment's
 * link, so chains built in one direction carry one-way links. Awake adds a Next Point child that
 * DynamicRoad moves along the road each frame, and the query methods look up the spline point
 * nearest a position.
 */
using UnityEngine;
using System.Linq;

public class RoadSegment : MonoBehaviour
{
    public Transform NextPoint;

    public Transform FrontConnector;
    public Transform RearConnector;

    public CurvySpline CurvatureSpline;

    [Edit.ReadOnly]
    public RoadSegment FrontSegment;
    [Edit.ReadOnly]
    public RoadSegment RearSegment;
    
    public RoadSegment TestFrontSegmentToAttach;
    public RoadSegment TestRearSegmentToAttach;

    [ExposedMethod("TestAttatchToFront")]
    public string TestConnectFront = "Connect Front";

    [ExposedMethod("TestAttatchToRear")]
    public string TestConnectRear = "Connect Rear";

    public void TestAttatchToFront()
    {
        AttatchToFront(TestFrontSegmentToAttach);
    }

    public void TestAttatchToRear()
    {
        AttatchToRear(TestRearSegmentToAttach);
    }

    /// <summary>
    /// Also clears the rear neighbour's FrontSegment, whichever segment it points at, so both sides
    /// of the link are dropped.
    /// </summary>
    public void ClearRear()
    {
        if (RearSegment != null)
        {
            if (RearSegment.FrontSegment != null)
                RearSegment.FrontSegment = null;
            RearSegment = null;
        }
    }

    public void ClearFront()
    {
        if (FrontSegment != null)
        {
            if (FrontSegment.RearSegment != null)
                FrontSegment.RearSegment = null;
            FrontSegment = null;
        }
    }

    /// <summary>
    /// The segment must be non-null. Only this segment's FrontSegment is set, and the attached
    /// segment's RearSegment stays as it was.
    /// </summary>
    public void AttatchToFront(RoadSegment segment)
    {
        FrontSegment = segment;
        FrontSegment.transform.AlignPositionByChild(FrontSegment.RearConnector, FrontConnector.position, FrontConnector.rotation);
    }

    public void AttatchToRear(RoadSegment segment)
    {
        RearSegment = segment;
        RearSegment.transform.AlignPositionByChild(RearSegment.FrontConnector, RearConnector.position, RearConnector.rotation);
    }

    /// <summary>
    /// NextPoint always ends up as a child created here, replacing whatever was assigned in the
    /// inspector.
    /// </summary>
    private void Awake()
    {
        var obj = new GameObject("Next Point");
        obj.ParentTo(this);
        NextPoint = obj.transform;
    }

    /// <summary>
    /// Distance is measured to the spline's approximation points rather than the exact curve, so it
    /// is only as fine as that sampling. Min throws if there are no points.
    /// </summary>
    public float DistanceFromCurve(Vector3 point)
    {
        var linePoints = CurvatureSpline.GetApproximation();
        var distance = linePoints.Min(vector3 => Vector3.Distance(vector3, point));
        return distance;
    }

    public Vector3 ProjectPointOnto(Vector3 point)
    {
        float closestPointTF = CurvatureSpline.GetNearestPointTF(point);
        return CurvatureSpline.InterpolateFast(closestPointTF);
    }

    public Quaternion GetDirectionAtPoint(Vector3 point)
    {
        float closestPointTF = CurvatureSpline.GetNearestPointTF(point);
        return CurvatureSpline.GetOrientationFast(closestPointTF);
    }
}
