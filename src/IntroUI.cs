using UnityEngine;

/// <summary>
/// The level intro's overlay: the backdrop faded in behind the intro note, and the level's name.
/// </summary>
public class IntroUI : MonoBehaviour
{
    public GraphicAlphaTweener NoteBackdrop;
    public LevelNameIndicatorUI LevelNameIndicator;

    /// <summary>
    /// Takes the backdrop off the screen at once and slides the level name out.
    /// </summary>
    public void Clear()
    {
        NoteBackdrop.LerpTo(0f, 0f);
        LevelNameIndicator.Hide();
    }
}
