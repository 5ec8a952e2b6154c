/*
 * Applies zero-gravity steering to a bread. TryInit attaches a thruster to every corner and two
 * centre rockets to the root body. DoFixedUpdate turns a stick vector into forces and rocket
 * thrust each physics step. Corners the pivot predicate selects push along their own thruster
 * axes, and when none do, the centre rockets push the root instead. Fuel totals stick magnitude
 * over time in both cases.
 */
using System;
using UnityEngine;

public class BreadZeroGThrustersController : MonoBehaviour
{
	public bool EnableFuelConsumption = false;

	public float Fuel { get; private set; }

	public void TryInit(BreadControl bread, GameObject zeroGThrusterPrefab)
	{
		// Corner thrusters
		foreach (var corner in bread.corners)
		{
            if (corner.ZeroGCornerThruster == null)
            {
                var zeroGCornerThrusterObj = (GameObject)GameObject.Instantiate(zeroGThrusterPrefab);
                zeroGCornerThrusterObj.transform.parent = corner.attachPoint.transform;
                zeroGCornerThrusterObj.transform.localScale = Vector3.one;
                zeroGCornerThrusterObj.transform.localPosition = Vector3.zero;
                zeroGCornerThrusterObj.transform.localRotation = Quaternion.identity;
                corner.ZeroGCornerThruster = zeroGCornerThrusterObj.GetComponent<ZeroGCornerThruster>();
                corner.ZeroGCornerThruster.TryInit();

                // this drag is quite high so we can rotate the bread
                corner.rb.angularDrag = 0.5f;
                corner.rb.drag = 0.5f;
            }
		}

		if (bread.ZeroGCentreThrusters == null)
		{
			bread.ZeroGCentreThrusters = new BreadRocket[2];
			for (int i = 0; i < 2; i++)
			{
				// The centre rockets reuse the prefab held by the first corner's thruster, so the
				// corner loop above must run first and the bread needs at least one corner.
				var obj = (GameObject)GameObject.Instantiate(bread.corners[0].ZeroGCornerThruster.BreadRocketPrefab);
				obj.transform.parent = bread.rootRb.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = new Vector3(0, i == 0 ? 0.1f : -0.1f, 0);
				obj.transform.localRotation = Quaternion.Euler(90, 135, 0); 
				bread.ZeroGCentreThrusters[i] = obj.GetComponent<BreadRocket>();
				// A modifier of 2 makes these rockets twice as loud as one at the default of 1.
				bread.ZeroGCentreThrusters[i].TryInit(2);
			}
		}
	}

	public void DoFixedUpdate(BreadControl bread, Vector2 lsv, Func<BreadControl.BreadCorner, bool> isAttemptingPivotFunc)
	{
		// Corner thrusters
		int cornerThrustersOn = 0;

		var roundedForwardBackFraction = new Vector2(lsv.x, lsv.y);
		var fractionOfVertical = Vector2.Dot(lsv, new Vector2(0, 1));
		if (Mathf.Abs(fractionOfVertical) < 0.6f)
		{
			roundedForwardBackFraction.x = 0;
		}
		var fractionOfHorizontal = Vector2.Dot(lsv, new Vector2(1, 0));
		if (Mathf.Abs(fractionOfHorizontal) < 0.6f)
		{
			roundedForwardBackFraction.y = 0;
		}

		foreach (var cornerRb in bread.corners)
		{
		    if (isAttemptingPivotFunc(cornerRb))
		    {
		        var cornerThrusterTf = cornerRb.ZeroGCornerThruster.transform;
                cornerThrustersOn++;
		        var rForward = cornerThrusterTf.forward;
		        var rRight = cornerThrusterTf.right;

                // Each pivoting corner gets half the stick's Y along its thruster's forward axis
                // and half its X along its right axis.
                cornerRb.rb.AddForce(rForward * lsv.y * 0.5f);
                cornerRb.rb.AddForce(rRight * lsv.x*0.5f);

                cornerRb.ZeroGCornerThruster.UpdateValues(lsv.x, lsv.y);
		    }
            else
            {
                cornerRb.ZeroGCornerThruster.UpdateValues(0, 0);
            }
		}

		// centre thrusters
		if (cornerThrustersOn > 0)
		{
			for (int i = 0; i < 2; i++)
			{
				bread.ZeroGCentreThrusters[i].Thrust = 0;
			}
			// Example: two corners pivoting with stick (0.5, -1) over a 0.02 s step add 2 × 1.5 ×
			// 0.02 = 0.06.
			Fuel += cornerThrustersOn*(Mathf.Abs(lsv.x)+Mathf.Abs(lsv.y))*Time.fixedDeltaTime;
		}
		else
		{
            var up = bread.corners[0].ZeroGCornerThruster.transform.up;
            // Uses the first corner thruster's up axis, and the factor 0.5 × 4 makes this push
            // twice the stick's Y.
            bread.rootRb.AddForce(up * lsv.y * 0.5f * 4);
			for (int i = 0; i < 2; i++)
			{
				bread.ZeroGCentreThrusters[i].Thrust = lsv.y;
			}
			Fuel += 4 * Mathf.Abs(lsv.y) * Time.fixedDeltaTime;
		}
	}
}
