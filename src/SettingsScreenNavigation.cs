using UnityEngine.UI;

/// <summary>
/// Links the settings screens' selectables for keyboard and gamepad navigation.
/// </summary>
public static class SettingsScreenNavigation
{
    /// <summary>
    /// Down from the upper selectable leads to the lower one, and up from the lower to the upper.
    /// </summary>
    public static void LinkUpDown(Selectable up, Selectable down)
    {
        var upNav = up.navigation;
        upNav.selectOnDown = down;
        up.navigation = upNav;

        var downNav = down.navigation;
        downNav.selectOnUp = up;
        down.navigation = downNav;
    }
}
