using UnityEngine;
// This class is just here to generate a warning if it is on anything in the level.
[ExecuteInEditMode]
public class RigidbodySleep : MonoBehaviour
{
    /// <summary>
    /// Logs a warning so stray instances left in a level are noticed.
    /// </summary>
    private void Start()
    {
        Debug.LogWarning("Remove me " + gameObject.LongName());
    }
}
