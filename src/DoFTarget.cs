using UnityEngine;

/// <summary>
/// The point the camera's depth of field focuses on: it follows its <see cref="Target"/>.
/// </summary>
public class DoFTarget : MonoBehaviour
{
    public Transform Target;

    protected void LateUpdate()
    {
        if (Target != null)
        {
            transform.position = Target.position;
        }
    }
}
