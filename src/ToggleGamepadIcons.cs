/*
 * Shows either the Xbox 360 or the PlayStation 4 icon set and hides the other, saving the choice
 * in Preferences and reapplying it on enable.
 */
using ZenriVik;
using UnityEngine;

public class ToggleGamepadIcons : MonoBehaviour
{
    [SerializeField]
    private GameObject _xbox360;
    [SerializeField]
    private GameObject _xbox360shareButton;
    [SerializeField]
    private GameObject _xbox360CircuitReset;

    [SerializeField]
    private GameObject _PS4;
    [SerializeField]
    private GameObject _PS4shareButton;
    [SerializeField]
    private GameObject _PS4CircuitReset;

    void OnEnable()
    {
        // The stored int is cast back to the enum and saved again by SetIcons.
        SetIcons((GamepadIcons)Preferences.SavedGamepadIcons);
    }

    /// <summary>
    /// Saves before applying; a value matching neither enum member hides all six objects.
    /// </summary>
    public void SetIcons(GamepadIcons icons)
    {
        Preferences.SavedGamepadIcons = (int)icons;

        _xbox360.SetActive(icons == GamepadIcons.XBox360);
        _xbox360shareButton.SetActive(icons == GamepadIcons.XBox360);
        _xbox360CircuitReset.SetActive(icons == GamepadIcons.XBox360);

        _PS4.SetActive(icons == GamepadIcons.PlayStation4);
        _PS4shareButton.SetActive(icons == GamepadIcons.PlayStation4);
        _PS4CircuitReset.SetActive(icons == GamepadIcons.PlayStation4);
    }

}
