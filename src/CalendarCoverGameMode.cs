/*
 * Broadcasts a mode-selected signal when the mouse enters a cover game-mode entry and a
 * mode-clicked signal when it is pressed. Both fire only while this component is enabled and the
 * main-menu input context is valid; OnEnable fetches the input interface and context these checks
 * need.
 */
using Engine.Messaging;
using ZenriVik;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class CalendarCoverGameMode : MonoBehaviour
{
    public LTGameMode Mode;
    public SelectableUIElement UI;
    private UserInputInterface _input;
    private MainMenuInputContext _inputContext;

    private void OnEnable()
    {
        gameObject.EnsureComponent(ref _input);
        _inputContext = _input.Context<MainMenuInputContext>();
    }

    private void OnMouseEnter()
    {
        if (this.enabled && _inputContext.IsValid)
        {
            LTGame.Broadcast(new GameModeSelectedSignal(Mode));
        }
    }

    private void OnMouseDown()
    {
        if (this.enabled && _inputContext.IsValid)
        {
            LTGame.Broadcast(new GameModeClickedSignal(Mode));
        }
    }
}
