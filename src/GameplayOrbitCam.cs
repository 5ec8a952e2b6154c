/*
 * Keeps an orbiting camera out of geometry by shortening its distance from the focal point. Each
 * CalculatePOV call blends the previous POV toward the base orbit POV, sphere-casts a center ray
 * and a fan of feeler rays from the focal point toward the camera, merges the hit distances in a
 * BlendStack, and eases the distance toward the result. m_previousPOV and m_previousDistance carry
 * this state between frames.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;

public class GameplayOrbitCam : OrbitCamera
{
	/// <summary>
	/// One sampled distance with its blend weight; Equals counts two entries as equal when both
	/// Distance and Contribution match.
	/// </summary>
	private class CastFanEntry : EqualityComparer<GameplayOrbitCam.CastFanEntry>
	{
		public float Distance;
		public float Contribution;
		public override bool Equals(GameplayOrbitCam.CastFanEntry x, GameplayOrbitCam.CastFanEntry y)
		{
			return x.Contribution == y.Contribution && x.Distance == y.Distance;
		}
		public override int GetHashCode(GameplayOrbitCam.CastFanEntry obj)
		{
			return obj.GetHashCode();
		}
	}
	private float m_smoothedDistanceVelocity;
	/// <summary>
	/// Smoothed focus-to-camera distance from the last call; it starts at 0, so after startup the
	/// camera eases out from the focal point.
	/// </summary>
	private float m_previousDistance;
	public float MinSurfaceDistance = 1f;
	[SerializeField]
	private LayerMask cullingMask = 1;
	[SerializeField]
	private float sphereCastRadius = 1f;
	[SerializeField]
	private int verticalFeelersCount = 6;
	[SerializeField]
	private float verticalFeelerIntervalAngle = 5f;
	[SerializeField]
	private int horizontalFeelersCount = 2;
	[SerializeField]
	private float horizontalFeelerIntervalAngle = 10f;
	[SerializeField]
	private AnimationCurve _smoothingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
	[SerializeField]
	private float SmoothingRateSec = 1f;
	[SerializeField]
	private float SmoothingInRateSec = 1f;
	private List<RaycastHit> hits = new List<RaycastHit>();
	private POV m_previousPOV = new POV();
	protected override void Start()
	{
		base.Start();
		this.m_previousPOV = this.CalculatePOV();
	}
	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(0f, 1f, 0f, 0.8f);
		Gizmos.DrawSphere(this.POV.Position, this.sphereCastRadius);
		if (this.hits != null)
		{
			foreach (RaycastHit hit in this.hits)
			{
				Vector3 point = hit.point;
				Gizmos.color = new Color(1f, 0f, 0f, 0.4f);
				Gizmos.DrawSphere(point, this.sphereCastRadius);
			}
		}
	}
	protected override POV CalculatePOV()
	{
		POV basePOV = base.CalculatePOV();
		this.m_desiredEA.z = this.angleZ;
		this.m_desiredEA.x = this.angleY;
		this.m_desiredEA.y = this.angleX;
		// Steps from last frame's POV toward the base orbit POV by Time.deltaTime, then re-aims
		// the result at the previous focal point.
		POV blendedPOV = POV.Blend(this.m_previousPOV, basePOV, Time.deltaTime);
		blendedPOV.Orientation = Quaternion.LookRotation(this.m_previousFocalPoint - blendedPOV.Position);
		Vector3 toFocus = this.m_previousFocalPoint - blendedPOV.Position;
		// Casts run from the focal point outward toward the camera, so a hit distance is how far
		// from the focus the camera can sit.
		Ray backRay = new Ray(this.m_previousFocalPoint, -toFocus.normalized);
		float magnitude = toFocus.magnitude;
		Debug.DrawRay(backRay.origin, backRay.direction * magnitude, Color.green);
		this.hits.Clear();
		Quaternion castRotation = Quaternion.LookRotation(backRay.direction);
		List<Vector3> feelerDirections = new List<Vector3>();
		// Both loops start at 1, so a count of N gives N-1 mirrored pairs; the defaults 6 and 2
		// give ten vertical feelers at 5 to 25 degrees and two horizontal ones at 10 degrees.
		for (int i = 1; i < this.verticalFeelersCount; i++)
		{
			Vector3 upFeeler = Quaternion.Euler(this.verticalFeelerIntervalAngle * (float)i, 0f, 0f) * Vector3.forward;
			Vector3 downFeeler = Quaternion.Euler(-this.verticalFeelerIntervalAngle * (float)i, 0f, 0f) * Vector3.forward;
			feelerDirections.Add(upFeeler);
			feelerDirections.Add(downFeeler);
			Debug.DrawRay(backRay.origin, castRotation * upFeeler * magnitude, Color.green);
			Debug.DrawRay(backRay.origin, castRotation * downFeeler * magnitude, Color.green);
		}
		for (int j = 1; j < this.horizontalFeelersCount; j++)
		{
			Vector3 rightFeeler = Quaternion.Euler(0f, this.horizontalFeelerIntervalAngle * (float)j, 0f) * Vector3.forward;
			Vector3 leftFeeler = Quaternion.Euler(0f, -this.horizontalFeelerIntervalAngle * (float)j, 0f) * Vector3.forward;
			feelerDirections.Add(rightFeeler);
			feelerDirections.Add(leftFeeler);
			Debug.DrawRay(backRay.origin, castRotation * rightFeeler * magnitude, Color.green);
			Debug.DrawRay(backRay.origin, castRotation * leftFeeler * magnitude, Color.green);
		}
		// Without a hit the distance stays at Zoom. A center hit sets the hit distance.
		float centerDistance = this.Zoom;
		RaycastHit hitInfo;
		Ray castRay = new Ray(backRay.origin, castRotation * Vector3.forward);
		// Casts only reach the current focus-to-camera distance, so only geometry between the
		// focus and the blended position can shorten it.
		if (Physics.SphereCast(castRay, this.sphereCastRadius, out hitInfo, magnitude, this.cullingMask.value))
		{
			centerDistance = hitInfo.distance;
		}
		BlendStack<GameplayOrbitCam.CastFanEntry> blendStack = new BlendStack<GameplayOrbitCam.CastFanEntry>();
		GameplayOrbitCam.CastFanEntry centerEntry = new GameplayOrbitCam.CastFanEntry();
		centerEntry.Contribution = 1f;
		centerEntry.Distance = centerDistance;
		blendStack.Push(centerEntry, new StaticBlendFactor(centerEntry.Contribution), false);
		float averageDistance = 0f;
		foreach (Vector3 direction in feelerDirections)
		{
			float feelerDistance = this.Zoom;
			castRay = new Ray(backRay.origin, castRotation * direction);
			if (Physics.SphereCast(castRay, this.sphereCastRadius, out hitInfo, magnitude, this.cullingMask.value))
			{
				// Every feeler hit is recorded for the gizmos, but only hits nearer than the
				// center distance join the blend.
				this.hits.Add(hitInfo);
				Ray hitRay = new Ray(backRay.origin, castRotation * direction.normalized * hitInfo.distance);
				Debug.DrawLine(hitRay.origin, hitRay.origin + castRotation * direction.normalized * hitInfo.distance, Color.red);
				feelerDistance = hitInfo.distance;
				if (hitInfo.distance < centerDistance)
				{
					GameplayOrbitCam.CastFanEntry feelerEntry = new GameplayOrbitCam.CastFanEntry();
					feelerEntry.Contribution = Vector3.Dot(direction, castRotation * Vector3.forward);
					feelerEntry.Contribution *= feelerEntry.Contribution;
					feelerEntry.Distance = feelerDistance;
					blendStack.Push(feelerEntry, new StaticBlendFactor(feelerEntry.Contribution), false);
				}
			}
		}
		blendStack.Update();
		foreach (GameplayOrbitCam.CastFanEntry entry in blendStack)
		{
			averageDistance += entry.Distance;
		}
		// The merged value sums Distance over the stack and divides by Count, without multiplying
		// by Contribution; a center at 8 and a nearer feeler at 4 give 6 if both remain after
		// Update.
		averageDistance /= (float)blendStack.Count;
		Debug.DrawLine(castRay.origin, castRay.origin + castRotation * (Vector3.forward * averageDistance), Color.cyan);
		float smoothedDistance = averageDistance;
		// Stops short of the surface: a mean of 6 with the default MinSurfaceDistance of 1 targets
		// 5.
		averageDistance -= this.MinSurfaceDistance;
		// Moving out is eased by SmoothDamp, then by a Lerp scaled by the curve at t = (Zoom -
		// distance) / Zoom; with Zoom 10 and a damped 4, t is 0.6 on the default curve.
		if (averageDistance > this.m_previousDistance)
		{
			smoothedDistance = Mathf.SmoothDamp(this.m_previousDistance, averageDistance, ref this.m_smoothedDistanceVelocity, Time.deltaTime * this.SmoothingRateSec);
			float t = (this.Zoom - smoothedDistance) / this.Zoom;
			t = this._smoothingCurve.Evaluate(t);
			smoothedDistance = Mathf.Lerp(this.m_previousDistance, smoothedDistance, Time.deltaTime * this.SmoothingRateSec * t);
		}
		else
		{
			smoothedDistance = Mathf.Lerp(this.m_previousDistance, averageDistance, Time.deltaTime * this.SmoothingInRateSec);
		}
		blendedPOV.Position = this.m_previousFocalPoint - toFocus.normalized * smoothedDistance;
		this.m_previousDistance = smoothedDistance;
		this.m_previousPOV = blendedPOV;
		return blendedPOV;
	}
}
