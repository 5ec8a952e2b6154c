using UnityEngine;

/// <summary>
/// Holds the references SmashableEgg uses to place the spawned broken egg on the impact point.
/// </summary>
public class ShatteredEgg : MonoBehaviour {

    /// <summary>
    /// The transform for the centre of the yolk.  Typically found in the hierarchy as
    /// "Core/Plate"
    /// </summary>
    public Transform YolkTransform;

    /// <summary>
    /// The transform representing the centre of the base of the shell.  Typically found in the
    /// hierarchy as "EggBase/Spheramid".  This will be aligned to the point of the wall breaking.
    /// </summary>
    public Transform CentreBase;

    /// <summary>
    /// The base of the egg.  This will be positioned so the CentreBase is centred on the breaking
    /// point, and orientated so that CentreBase is in line with the breaking direction.
    /// </summary>
    public GameObject EggBase;
}
