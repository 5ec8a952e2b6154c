/*
 * Invisible trigger that pushes a wind force onto the AirTurbulence of breads inside it. The
 * wind's heading wanders around the Y axis. A self-rescheduling random target angle is eased
 * toward each frame, and Direction applies it in the WindDirection transform's space.
 */
using System.Security.Policy;
using UnityEngine;
using System;

public class WindVolume : MonoBehaviour
{
	public Transform WindDirection;
	public float Strength;
	public float FluctuationFrequency = 0.01f;
	public float MaxFluctuationAngle;

	public FloatRange RefreshIntervals = new FloatRange(3, 5);

	private float m_fluctuationAngle;
	private float m_desiredFluctuationAngle;

	public Vector3 Direction
	{
		get
		{
			return WindDirection.transform.TransformDirection(Quaternion.AngleAxis(m_fluctuationAngle, Vector3.up)*Vector3.forward);
		}
	}

	private void SelectNewFluctuationAngle()
	{
		// Random.Range with ints excludes the upper bound, giving 0 or 1, and minus 1 yields -1 or
		// 0. Mathf.Sign(0) is 1, so the sign is ±1.
		var sign = Mathf.Sign(UnityEngine.Random.Range(0, 2) - 1);
		m_desiredFluctuationAngle = UnityEngine.Random.Range(0, sign*MaxFluctuationAngle);
		// Re-invokes itself after a random delay within RefreshIntervals, so one call from Start
		// keeps the cycle going.
		Invoke("SelectNewFluctuationAngle", UnityEngine.Random.Range(RefreshIntervals.Start, RefreshIntervals.End));
	}

	private void Awake()
	{
		if (GetComponent<Collider>())
		{
			GetComponent<Collider>().isTrigger = true;
		}
		if (GetComponent<Renderer>())
		{
			GetComponent<Renderer>().enabled = false;
		}
	}

	private void Start()
	{
		SelectNewFluctuationAngle();
	}

	private void Update()
	{
		m_fluctuationAngle = Mathf.LerpAngle(m_fluctuationAngle, m_desiredFluctuationAngle, Time.deltaTime * FluctuationFrequency);
		Debug.DrawRay(transform.position, Direction, Color.cyan);
	}

	private static readonly Vector3 s_force = Vector3.zero;

	private void OnTriggerStay(Collider other)
	{
		var body = BreadBody.Find(other);
		if (body != null)
		{
			var aT = body.GetComponent<AirTurbulence>();
			if (aT)
			{
				aT.WindForce = Direction*Strength;
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		var body = BreadBody.Find(other);
		if (body != null)
		{
			var aT = body.GetComponent<AirTurbulence>();
			if (aT)
			{
				// Leaving the volume resets the force to zero.
				aT.WindForce = s_force;
			}
		}
	}
}
