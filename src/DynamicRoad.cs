/*
 * Keeps a pooled chain of road segments around a pivot and moves along it. Start builds the chain
 * and calls Play half a second later to fix the starting spline parameter. Update then advances
 * that parameter by MovementSpeed per second on CurrentSegment's spline, hands over to the next
 * segment when the parameter wraps, and samples a point ProjectedSegmentDistance ahead for
 * RoadCurvature. Each handover recycles one segment while RecycleRoad is set. The resulting road
 * pose goes either onto CarTransform or, by moving the segment container, to the pivot, and
 * BreadRoadKill flips both flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// MovingRoadSurface broadcasts this signal with the bread that touched the road.
/// </summary>
public class BreadHitRoad : Engine.Systems.FSM.IStateSignal, Engine.Messaging.ISignal
{
    public BreadControl Bread;

    public BreadHitRoad(BreadControl bread)
    {
        Bread = bread;
    }
}

public class DynamicRoad : MonoBehaviour
{
    public MultiGameObjectPool SegmentPool;

    /// <summary>
    /// Ordered from the farthest front segment at index 0 to the farthest rear segment at the end;
    /// ReplaceFront depends on that order.
    /// </summary>
    public List<RoadSegment> _activeSegments = new List<RoadSegment>();
    public Transform ActiveNodesContainer;
    public Transform CarTransform;
    public Vector3 PositionOffset;
    public Vector3 RotationOffset;
    /// <summary>
    /// When true the car is moved to the road position; when false the segment container is moved
    /// so the road position sits at the pivot.
    /// </summary>
    public bool DisplaceCar;
    public bool RecycleRoad = true;

    [Edit.ReadOnly]
    public RoadSegment CurrentSegment;

    [Edit.ReadOnly]
    public RoadSegment ProjectedSegment;

    /// <summary>
    /// The count on each side includes the initial segment, so 10 yields 9 segments ahead, 9 behind
    /// and 19 in all.
    /// </summary>
    public int SegmentCount = 10;
    public float IdealDistanceAhead = 100;
    public float IdealDistanceBehind = 100;

    public bool IsPlaying;
    public Transform Pivot;

    /// <summary>
    /// Distance ahead of the current position whose road direction feeds RoadCurvature.
    /// </summary>
    public float ProjectedSegmentDistance = 1;
    public float MovementSpeed = 1;
    public float TurnRate = 10;

    [ExposedMethod("GenerateNodes")]
    public string TestGenerate  = "Generate Road";

    [ExposedMethod("Play")]
    public string TestPlay = "Play Road";

    [ExposedMethod("ReplaceFront")]
    public string TestReplaceFront = "Repace Front";

    /// <summary>
    /// Needs CurrentSegment from GenerateNodes. The container is aligned to the pivot before the
    /// spline parameter nearest the pivot is looked up, and Update moves nothing until IsPlaying is
    /// set.
    /// </summary>
    public void Play()
    {
        ActiveNodesContainer.AlignTo(Pivot);
        _currentTF = CurrentSegment.CurvatureSpline.GetNearestPointTF(Pivot.position);
        IsPlaying = true;
    }

    public float RoadCurvature;

    public void GenerateNodes()
    {
        var initialSegment = SegmentPool.Spawn<RoadSegment>(Pivot.position, Pivot.rotation);
        initialSegment.ParentTo(ActiveNodesContainer);

        List<RoadSegment> segments = new List<RoadSegment>(SegmentCount);

        var lastPoint = initialSegment;

        // Each new segment is attached in front of the previous one, so the chain grows outward
        // from the initial segment; the second loop does the same to the rear.
        for (int i = 1; i < SegmentCount; i++)
        {
            var newPoint = SegmentPool.Spawn<RoadSegment>();
            lastPoint.AttatchToFront(newPoint);
            segments.Add(newPoint);
            lastPoint = newPoint;
        }

        List<RoadSegment> rearSegments = new List<RoadSegment>(SegmentCount);

        lastPoint = initialSegment;

        for (int i = 1; i < SegmentCount; i++)
        {
            var newPoint = SegmentPool.Spawn<RoadSegment>();
            lastPoint.AttatchToRear(newPoint);
            rearSegments.Add(newPoint);
            lastPoint = newPoint;
        }

        // Add all new segments to total segment list
        List<RoadSegment> totalSegments = new List<RoadSegment>(1 + SegmentCount*2);
        // Reversing puts the farthest front segment first, so with SegmentCount 3 the list becomes
        // F2, F1, initial, R1, R2.
        segments.Reverse();
        totalSegments.AddRange(segments);
        totalSegments.Add(initialSegment);
        totalSegments.AddRange(rearSegments);

        AddSegments(totalSegments);

        CurrentSegment = initialSegment;
    }

    private void AddSegments(IEnumerable<RoadSegment> segments)
    {
        foreach (var segment in segments)
        {
            AddSegment(segment);    
        }
    }

    private void AddSegment(RoadSegment segment)
    {
        _activeSegments.Add(segment);
        segment.ParentTo(ActiveNodesContainer);
    }

    private void RemoveSegment(RoadSegment segment)
    {
        segment.ClearFront();
        segment.ClearRear();
        _activeSegments.Remove(segment);
        SegmentPool.DeSpawn(segment);
    }

    /// <summary>
    /// Picks the segment whose spline approximation passes nearest the pivot; First throws when no
    /// segments are active.
    /// </summary>
    private RoadSegment GetClosestSegment()
    {
        var closestSegments = _activeSegments.OrderBy(segment => segment.DistanceFromCurve(Pivot.position));
        var closestSegment = closestSegments.First();
        return closestSegment;
    }

    /// <summary>
    /// Returns the last, farthest-rear segment to the pool and attaches a new one in front of the
    /// first, farthest-front segment, which keeps both order and count. It needs at least two
    /// active segments, because First is read after the removal.
    /// </summary>
    public RoadSegment ReplaceFront()
    {
        var farthestSegment = _activeSegments.Last();
        RemoveSegment(farthestSegment);

        var closestSegment = _activeSegments.First();

        var newSegment = SegmentPool.Spawn<RoadSegment>();
        closestSegment.AttatchToFront(newSegment);
        _activeSegments.Insert(0, newSegment);
        newSegment.ParentTo(ActiveNodesContainer);
        return newSegment;
    }

    void Start()
    {
        GenerateNodes();
        // Until Play runs, IsPlaying stays false and Update skips all movement.
        Invoke("Play", 0.5f);
    }


    private float _currentTF;
    private float _projectedTF;

    /// <summary>
    /// Moves the given distance along startingSegment's spline with looping clamping. If the
    /// parameter ends lower than it started, the move wrapped past the spline's end, so the
    /// position is re-read on FrontSegment at the wrapped parameter unchanged. A call steps to at
    /// most the next segment, and FrontSegment must be set when a wrap happens.
    /// </summary>
    private static void AdvanceTF(RoadSegment startingSegment, float currentTF, int moveDirection, float distance, out RoadSegment out_segment, out float out_advancedTF, out Vector3 out_newPosition)
    {
        var previousTF = currentTF;

        // Move along current spline
        out_newPosition = startingSegment.CurvatureSpline.MoveByLengthFast(ref currentTF, ref moveDirection, distance, CurvyClamping.Loop);
        out_advancedTF = currentTF;

        // Check if TF Looped around
        out_segment = startingSegment;
        // For example, moving on from 0.95 may loop to 0.05; since 0.95 > 0.05, the result moves
        // to the front segment at 0.05.
        if (previousTF > currentTF)
        {
            var nextSegment = startingSegment.FrontSegment;
            out_segment = nextSegment;
            out_newPosition = nextSegment.CurvatureSpline.InterpolateFast(currentTF);
        }
    }

    private int _moveDirection = 1;

    private Quaternion m_previousOrientation;

    void Update()
    {
        if (!GameManager.Instance.Playable)
            return;

        if (IsPlaying && CurrentSegment != null)
        {
            Vector3 projectedPosition;
            // The projection starts from the parameter before this frame's move, so it must run
            // before _currentTF is advanced below.
            AdvanceTF(CurrentSegment, _currentTF, _moveDirection, ProjectedSegmentDistance, out ProjectedSegment, out _projectedTF, out projectedPosition);

            Vector3 newPosition;
            var previousSegment = CurrentSegment;
            AdvanceTF(CurrentSegment, _currentTF, _moveDirection, MovementSpeed*Time.deltaTime, out CurrentSegment, out _currentTF, out newPosition);

            Debug.DrawRay(newPosition, Vector3.up, Color.magenta);
            Debug.DrawRay(projectedPosition - PositionOffset, Vector3.up, Color.blue);

            // Each handover to a new segment recycles exactly one segment, so the active count
            // stays constant.
            if (CurrentSegment != previousSegment && RecycleRoad)
            {
                ReplaceFront();
            }

            // RoadCurvature compares the projected heading with world forward: along forward it
            // gives 90, at right angles 0, and pointing backward -90.
            var projectedOrientation = ProjectedSegment.CurvatureSpline.GetOrientationFast(_projectedTF);
            var currentOrientation = CurrentSegment.CurvatureSpline.GetOrientationFast(_currentTF);

            // Calculate current road curvature
            RoadCurvature = 90 - Vector3.Angle(Vector3.forward, projectedOrientation * Vector3.forward);

            Debug.DrawRay(newPosition, projectedOrientation * Vector3.forward, Color.red);

            // NextPoint carries the road pose so it can serve as the reference child when the
            // container is aligned below.
            CurrentSegment.NextPoint.rotation = currentOrientation;
            CurrentSegment.NextPoint.position = newPosition;

            if (DisplaceCar)
            {
                CarTransform.position = newPosition - PositionOffset;
                // The offsets are subtracted and inverted here, while the container branch adds
                // them to the pivot pose instead.
                CarTransform.rotation = currentOrientation * Quaternion.Euler(-RotationOffset);
            }
            else
            {
                // The container is aligned by NextPoint toward the pivot pose plus offsets, which
                // keeps the car fixed while the road moves.
                ActiveNodesContainer.transform.AlignPositionByChild(CurrentSegment.NextPoint, Pivot.position + PositionOffset, Pivot.rotation * Quaternion.Euler(RotationOffset));
            }
        }
    }

    
}
