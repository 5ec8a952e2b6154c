using UnityEngine;

/// <summary>
/// Pushes the rigidbody it sits on with the wind a wind volume sets, each physics step.
/// </summary>
public class AirTurbulence : MonoBehaviour
{
    public Vector3 WindForce;

    protected void FixedUpdate()
    {
        if (WindForce != Vector3.zero)
        {
            GetComponent<Rigidbody>().AddForce(WindForce);
        }
    }
}
