using UnityEngine;

/// <summary>
/// Writes TimeScale to the global Time.timeScale every frame, overwriting other settings.
/// </summary>
public class ScaleGameTime : MonoBehaviour
{
    public float TimeScale = 1f;

    private void Update()
    {
        Time.timeScale = TimeScale;
    }
}
