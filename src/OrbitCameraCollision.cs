/*
 * Shortens a ThirdPersonCamera's distance from its focal point when geometry lies behind it; any
 * other camera passes through as a clone. It casts a central ray and fans of vertical and
 * horizontal feelers from the focal point toward the camera. Each hit becomes an entry holding a
 * distance, pulled back by MinSurfaceDistance, and a weight of cos² to the central ray. A
 * BlendStack blends these entries into one distance. That distance is eased from last frame's
 * value and the camera moves along its original line of sight. hits and _debugStack keep the last
 * results for gizmos and OnGUI.
 */
using System.Collections.Generic;
using Engine;
using UnityEngine;

public class OrbitCameraCollision : CameraModifier
{
	[SerializeField]
	private bool _debug = false;
	private BlendStack<CastFanEntry> _debugStack = null;

	/// <summary>
	/// SmoothDamp velocity and last output distance, both carried between calls. m_previousDistance
	/// starts at 0, so the first frames ease outward from the focal point.
	/// </summary>
	private float m_smoothedDistanceVelocity;
	private float m_previousDistance;

	[SerializeField]
	private LayerMask cullingMask = 1 << 0;

	[SerializeField]
	private float sphereCastRadius = 1f;

	/// <summary>
	/// Each count yields 2*(count-1) feelers at ±angle*i. The defaults give 10 vertical feelers at
	/// ±5 to ±25 degrees and 2 horizontal feelers at ±10 degrees.
	/// </summary>
	[SerializeField]
	private int verticalFeelersCount = 6;
	[SerializeField]
	private float verticalFeelerIntervalAngle = 5f;

	[SerializeField]
	private int horizontalFeelersCount = 2;
	[SerializeField]
	private float horizontalFeelerIntervalAngle = 10f;

	[SerializeField]
	private AnimationCurve _smoothingCurve = AnimationCurve.Linear ( 0f, 0f, 1f, 1f );

	[SerializeField]
	private float SmoothingRateSec = 1.0f;
	[SerializeField]
	private float SmoothingInRateSec = 1.0f;

	public float MinSurfaceDistance = 1.0f;
	public float MinTargetDistance = 1.0f;

	private List<RaycastHit> hits = new List<RaycastHit>();

	/// <summary>
	/// Entry pushed into the BlendStack. Contribution starts as a raw weight and is then divided by
	/// the feeler weight sum.
	/// </summary>
	private class CastFanEntry : EqualityComparer<CastFanEntry>
	{
		public float Distance;
		public float Contribution;

		public override bool Equals ( CastFanEntry x , CastFanEntry y )
		{
			return x.Contribution == y.Contribution && x.Distance == y.Distance;
		}
		public override int GetHashCode ( CastFanEntry obj )
		{
			return obj.GetHashCode ();
		}
	}
	
	/// <summary>
	/// A pitch of 180 degrees turns forward into backward, so orientation*s_offset*forward points
	/// from the focal point toward the camera.
	/// </summary>
	private static readonly Vector3 s_offset = new Vector3 ( 180f, 0f, 0f );
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = new Color( 0f, 1f, 0f, 0.8f );
		// Here the radius only sizes the gizmo spheres; all the casts are thin rays.
		Gizmos.DrawSphere(POV.Position, sphereCastRadius);

		if(this.hits != null) 
		{
			foreach( RaycastHit hit in hits) {

				Vector3 actualHitPoint = hit.point;

				Gizmos.color = new Color( 1f, 0f, 0f, 0.4f );
				Gizmos.DrawSphere( actualHitPoint, sphereCastRadius);
			}
		}
	}

	private void OnGUI(){
		if( !_debug ) return;
		GUILayout.BeginVertical();

		float sum = 0;
		// Lists each entry with a running distance total; a null entry is shown as "bank".
		foreach( var entry in _debugStack ) {
			if( entry == null ) {
				GUILayout.TextField( "bank" );
				continue;
			}
			sum += entry.Distance;
			GUILayout.TextField( entry.Distance + ": " + entry.Contribution + " = " + sum);
		}

		GUILayout.EndVertical();
	}


	protected override POV ModifyPOV(CameraBase baseCamera)
	{
		ThirdPersonCamera c = baseCamera as ThirdPersonCamera;
		if( c == null )
		{
			return baseCamera.POV.Clone();
		}

		POV currentPOV = c.POV.Clone();

		// The current camera distance is both the cast length and the value kept when nothing
		// blocks the central ray.
		float wantedDistance = Vector3.Distance( c.GetFocalPoint(), currentPOV.Position );
		Vector3 v = c.GetFocalPoint() - currentPOV.Position;
		Ray centralRay = new Ray( c.GetFocalPoint(), currentPOV.Orientation * -Vector3.forward );
		RaycastHit hit;

		float trueCameraDistance = wantedDistance;

		DebugGameObject.DrawDebugRay( this.gameObject, centralRay.origin, centralRay.direction * trueCameraDistance, Color.green );

		// Holds only this call's feeler hits.
		hits.Clear();

		Quaternion offset = (currentPOV.Orientation * Quaternion.Euler( s_offset ));

		DebugGameObject.DrawDebugRay( this.gameObject, c.GetFocalPoint(), offset * Vector3.forward, Color.white );

		// generate the V list
		var verticalList = new List<Vector3>();
		for( int i = 1; i < verticalFeelersCount; ++i )
		{
			Vector3 p = Quaternion.Euler( verticalFeelerIntervalAngle * i, 0f, 0f) * Vector3.forward;
			Vector3 n = Quaternion.Euler( -verticalFeelerIntervalAngle * i, 0f, 0f) * Vector3.forward;
			
			verticalList.Add( p );
			verticalList.Add( n );
			
			DebugGameObject.DrawDebugRay( this.gameObject, centralRay.origin, offset * p * trueCameraDistance, Color.green );
			DebugGameObject.DrawDebugRay( this.gameObject, centralRay.origin, offset * n * trueCameraDistance, Color.green );
		}
		
		var horizontalList = new List<Vector3>();
		for( int i = 1; i < horizontalFeelersCount; ++i )
		{
            Vector3 p = Quaternion.Euler( 0f, horizontalFeelerIntervalAngle * i, 0f) * Vector3.forward;
            Vector3 n = Quaternion.Euler( 0f, -horizontalFeelerIntervalAngle * i, 0f) * Vector3.forward;
			
			horizontalList.Add( p );
			horizontalList.Add( n );
			
			DebugGameObject.DrawDebugRay( this.gameObject, centralRay.origin, offset * p * trueCameraDistance, Color.green );
			DebugGameObject.DrawDebugRay( this.gameObject, centralRay.origin, offset * n * trueCameraDistance, Color.green );
		}

		// look down the forward vector of the central cast
		float distance = wantedDistance;
		// The central cast points the same way as centralRay. If it misses, distance stays at
		// wantedDistance.
		Ray outRay = new Ray( centralRay.origin, offset * Vector3.forward );
		if( Physics.Raycast( outRay, out hit, trueCameraDistance, cullingMask ) )
		{
			distance = hit.distance - this.MinSurfaceDistance;
			distance = Mathf.Max( distance, 0 );
		}

		BlendStack<CastFanEntry> u = new BlendStack<CastFanEntry>();

		var distances = new List<float>();
		// first entry is the outRay
		CastFanEntry e = new CastFanEntry();
		e.Contribution = 1.0f;
		e.Distance = distance;
		// The central ray always enters with weight 1. Feelers that miss add no entry at all.
		u.Push( e, new StaticBlendFactor( e.Contribution ), false );

		float sum = 0;
		foreach(var vH in verticalList) 
		{
			outRay = new Ray( centralRay.origin, offset * vH );
			if( Physics.Raycast( outRay, out hit, trueCameraDistance, cullingMask ) )
			{
				hits.Add( hit );
				float hDistance = hit.distance - this.MinSurfaceDistance;
				hDistance = Mathf.Max( hDistance, 0 );
				distances.Add( hDistance );

				// this vector also affects camera position by some amount based on its direction relative to its target
				var f = new CastFanEntry();
				// Squaring the cosine favours near-central feelers; for example, 5 degrees gives
				// about 0.99 and 25 degrees about 0.82.
				f.Contribution = Vector3.Dot( vH, offset * Vector3.forward );

				f.Contribution *= f.Contribution;
				f.Distance = hDistance;

                sum += f.Contribution;
                u.Push( f, new StaticBlendFactor( f.Contribution ), false );
			}
		}

		foreach(var vH in horizontalList) 
		{
			outRay = new Ray( centralRay.origin, offset * vH );
			if( Physics.Raycast( outRay, out hit, trueCameraDistance, cullingMask ) )
			{
				hits.Add( hit );
				float hDistance = hit.distance - this.MinSurfaceDistance;
				hDistance = Mathf.Max( hDistance, 0 );
				distances.Add( hDistance );

				// this vector also affects camera position by some amount based on its direction relative to its target
				var f = new CastFanEntry();
				f.Contribution = Vector3.Dot( vH, offset * Vector3.forward );

                f.Contribution *= f.Contribution;
				f.Distance = hDistance;

                sum += f.Contribution;
                u.Push( f, new StaticBlendFactor( f.Contribution ), false );
			}
		}

		// fixup contributions
		foreach( var c2 in u ) 
		{
			c2.Contribution /= sum;
		}

		float blendedDistance=0;

		u.Update();
		_debugStack = u;
		foreach( var c2 in u ) 
		{
			// Weights each distance by the contribution the stack reports after Update.
			blendedDistance += c2.Distance * u.GetContribution( c2 );
		}
		DebugGameObject.DrawDebugLine( this.gameObject, outRay.origin, outRay.origin + (offset * (Vector3.forward*blendedDistance)), Color.cyan );

        // Smoothing out the jitters
        float smoothedDistance = blendedDistance;

		// A growing distance (camera moving out) goes through SmoothDamp then Lerp with
		// SmoothingRateSec. A shrinking one lerps with SmoothingInRateSec. Lerp clamps t, and
		// 0.016 s at rate 1 covers 1.6% of the gap.
		if (smoothedDistance > m_previousDistance)
        {
            // Quicker smoothing then previous frame
            smoothedDistance = Mathf.SmoothDamp(m_previousDistance, smoothedDistance, ref m_smoothedDistanceVelocity, Time.deltaTime * SmoothingRateSec);
    
			float lerp = ( wantedDistance-smoothedDistance)/wantedDistance;

			lerp = _smoothingCurve.Evaluate(lerp);

			smoothedDistance = Mathf.Lerp(m_previousDistance,smoothedDistance, Time.deltaTime * SmoothingRateSec);
        }
        else
        {
			smoothedDistance = Mathf.Lerp(m_previousDistance,smoothedDistance, Time.deltaTime * SmoothingInRateSec);
        }
		
		// Update position with new distance
		currentPOV.Position = c.GetFocalPoint() - v.normalized * smoothedDistance;

		m_previousDistance = smoothedDistance;
		
		return currentPOV;
	}
}
