namespace ZenriVik.UI
{
    /// <summary>
    /// The main menu's screens, the states of LTGame.MainMenuLogic.
    /// </summary>
    public enum MainMenuStates
    {
        CompanyLogo,
        Title,
        Community,
        Credits,
        ModeSelect,
        LevelSelect,
    }
}
