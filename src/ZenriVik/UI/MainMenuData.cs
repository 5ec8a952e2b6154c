using System;

namespace ZenriVik.UI
{
    /// <summary>
    /// The main menu's parts that its screens share.
    /// </summary>
    [Serializable]
    public class MainMenuData
    {
        public MainMenuOptionUI MainMenuOptions;
        public MainMenuCameraController Camera;
        public CalendarController CalendarController;
        public CreditsRoll Credits;
    }
}
