/*
 * Calls AlignPositionByChild on Base with Child and Target's pose. Run does this once, and Update
 * does it every frame while AutoApdate is set and all three transforms are assigned.
 */
using UnityEngine;

public class TestAlign : MonoBehaviour
{
    public Transform Base;
    public Transform Child;
    public Transform Target;
    public Vector3 OrientationOffset;
    public bool AutoApdate;

    [ExposedMethod("Run")] public string d_run = "Run";

    private void Run()
    {
        Base.transform.AlignPositionByChild(Child, Target.position, Target.rotation);
    }

    private void Update()
    {
        if (AutoApdate && Base != null && Child != null && Target != null) {
            // Only the per-frame path applies OrientationOffset, as Euler angles multiplied after
            // Target's rotation.
            Base.transform.AlignPositionByChild(Child, Target.position,
                Target.rotation*Quaternion.Euler(OrientationOffset));
        }
    }
}
