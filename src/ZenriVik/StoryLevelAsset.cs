namespace ZenriVik
{
    /// <summary>
    /// A story level: the note shown before it and whether the mode's popup follows.
    /// </summary>
    [System.Serializable]
    public class StoryLevelAsset : LevelAsset
    {
        public IntroNoteUI IntroNote;

        public bool ShowIntroPopup = true;
    }
}
