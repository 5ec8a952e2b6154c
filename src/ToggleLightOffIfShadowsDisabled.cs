/*
 * Awake removes this component when there is no Light or the Light starts disabled. Otherwise
 * Update keeps the light on only while ZenriVik.Preferences.ShadowQuality is above 0.
 */
using UnityEngine;

/// <summary>
/// Ensures lights are disabled when shadows are disabled to prevent erroneous visual artifacts
/// </summary>
public class ToggleLightOffIfShadowsDisabled: MonoBehaviour
{
    private Light _light;

    protected void Awake()
    {
        _light = GetComponent<Light>();
        if (_light == null)
        {
            Debug.LogWarning("No Light component on \"" + gameObject.LongName() + "\", destroying...");
            // Destroy(this) removes only this component and leaves the GameObject and any light in
            // place.
            Destroy(this);
        }
        else
        if (!_light.enabled)
        {
            Debug.LogWarning("Light component is already disabled on \"" + gameObject.LongName() + "\", destroying...");
            Destroy(this);
        }
        else
        _light.enabled = ZenriVik.Preferences.ShadowQuality > 0;
    }

    protected void Update()
    {
        // Checked every frame, so a change to the shadow preference applies without a reload.
        _light.enabled = ZenriVik.Preferences.ShadowQuality > 0;
    }

}
