using UnityEngine;

/// <summary>
/// The epilogue car's driver: what the driving states tell him to do with the pedals.
/// </summary>
public class BobTheDriver : MonoBehaviour
{
    public RunningCar Car;

    public bool IsAccelerating;

    public bool IsClutching;
}
