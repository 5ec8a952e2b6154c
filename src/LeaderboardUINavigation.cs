/*
 * Connects the leaderboard screen's buttons to LeaderboardController calls and sends the back
 * action as a HideSettingsMenu broadcast. Start caches each arrow button's current sprite, so
 * UnhighlightButtons can restore it after HighlightButtons swaps in the highlighted sprite from
 * the button's sprite state. Update treats Escape as the back button only while the
 * MainMenuContext query succeeds. The page buttons only log a message.
 */
using ZenriVik;
using ZenriVik.MainMenu;
using ZenriVik.MainMenu.Signals;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles the navigation of the leaderboard UI elements.
/// </summary>
public class LeaderboardUINavigation : MonoBehaviour, IUIScreen
{
    [SerializeField]
    private GameObject _allScoresPanel;
    [SerializeField]
    private GameObject _friendsScoresPanel;
    [SerializeField]
    private GameObject _leaderboardSelection;
    [SerializeField]
    private LeaderboardController _controller;
    [SerializeField]
    private Button _previousButton;
    [SerializeField]
    private Button _nextButton;

    /// <summary>
    /// Set in Start from the buttons' images; these are the sprites UnhighlightButtons puts back.
    /// </summary>
    private Sprite _idlePreviousImage;
    private Sprite _idleNextImage;

    public void HighlightButtons()
    {
        // Assigns the image sprite directly instead of relying on the button's transition, so the
        // highlighted look stays until UnhighlightButtons runs.
        _previousButton.image.sprite = _previousButton.spriteState.highlightedSprite;
        _nextButton.image.sprite = _nextButton.spriteState.highlightedSprite;
    }

    public void UnhighlightButtons()
    {
        _previousButton.image.sprite = _idlePreviousImage;
        _nextButton.image.sprite = _idleNextImage;
    }

    public void BackButtonPressed()
    {
        // Back closes the menu through a broadcast signal rather than a direct call.
        LTGame.Broadcast(new HideSettingsMenu());
    }

    public void AllTabPressed()
    {
        _controller.ShowGlobal();
    }

    public void FriendsTabPressed()
    {
        _controller.ShowFriends();
    }

    public void PreviousGameModeButton()
    {
        _controller.PreviousGameMode();
    }

    public void NextGameModeButton()
    {
        _controller.NextGameMode();
    }

    public void PreviousLeaderboardButton()
    {
        _controller.PreviousLeaderboard();
    }

    public void NextLeaderboardButton()
    {
        _controller.NextLeaderBoard();
    }

    public void Top10ButtonPressed()
    {
        _controller.FocusOnTop();
    }

    public void MyScoreButtonPressed()
    {
        _controller.FocusOnUser();
    }

    public void PreviousPageButtonPressed()
    {
        Debug.Log("Not yet implemented");
    }

    public void NextPageButtonPressed()
    {
        Debug.Log("Not yet implemented");
    }

    void Update()
    {
        // Escape is ignored unless the MainMenuContext query returns true.
        if (!Game.Context.Query<ZenriVik.Contexts.MainMenuContext>())
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonPressed();
        }
    }

    public void InitScreen()
    {
    }

    void Start()
    {
        _idlePreviousImage = _previousButton.image.sprite;
        _idleNextImage = _nextButton.image.sprite;
    }
}
