/*
 * Moves the main menu option highlight up or down each frame, but only while the menu state
 * machine is in the Community state. Up and down come from the SelectUp/DPadUp and
 * SelectDown/DPadDown gestures of the menu input context, which is cached in Awake, and are passed
 * on to MainMenuOptionUI. Navigation only happens while the EventSystem has some object selected.
 */
using InControl;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(UserInputInterface))]
public class MainMenuOptionNavigation : MonoBehaviour
{
    [SerializeField]
    private MainMenuOptionUI _optionUI = null;

    UserInputInterface _input  = null;

    private MainMenuInputContext m_inputContext;

    void Update()
    {
        NavigateByDPad();
    }

    static void SelectIfOptionAvailable(EventSystem eventSystem, Selectable option)
    {
        if (option != null)
        {
            eventSystem.SetSelectedGameObject(option.gameObject);
        }
    }

    void NavigateByDPad()
    {
        // Outside the community screen, input is left alone so other states can use the same
        // gestures.
        if (ZenriVik.LTGame.MainMenuLogic.StateMachine.CurrentState != ZenriVik.UI.MainMenuStates.Community)
        {
            return;
        }

        EventSystem current = EventSystem.current;

        if (current.currentSelectedGameObject != null)
        {
            var selectable = current.currentSelectedGameObject.GetComponent<Selectable>();

            if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectUp) || m_inputContext.IsPerforming(MainMenuInputContext.Gestures.DPadUp))
            {
                _optionUI.SelectPrevious();
            }

            if (m_inputContext.IsPerforming(MainMenuInputContext.Gestures.SelectDown) || m_inputContext.IsPerforming(MainMenuInputContext.Gestures.DPadDown))
            {
                _optionUI.SelectNext();
            }
        }
    }

    void Awake()
    {
        GameExtensions.EnsureComponent(gameObject, ref _input);
        // Cached once so that Update does not look up the context on every frame.
        m_inputContext = _input.Context<MainMenuInputContext>();
        
        // Starts the highlight on Resume, the key under which the start option is registered.
        _optionUI.Selection = OverlayMenuOptions.Resume;
    }
}
