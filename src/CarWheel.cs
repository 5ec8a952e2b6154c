/*
 * Rotates the object about its local Z axis by SpinRate degrees per second each frame.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
    public float SpinRate;
    private Vector3 _turnAmount;

    void Update()
    {
        _turnAmount.z = SpinRate * Time.deltaTime;
        transform.Rotate(_turnAmount);
    }
}
