/*
 * Broadcasts a ViewCreditsSignal when this object is clicked, but only while the menu input
 * context on the attached UserInputInterface is valid.
 */
using ZenriVik.MainMenu.Signals;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class CreditsNavigationInteraction : MonoBehaviour
{
    UserInputInterface _input = null;

    void OnMouseDown()
    {
        if (_input.Context<MainMenuInputContext>().IsValid)
        {
            ZenriVik.LTGame.Broadcast(new ViewCreditsSignal());
        }
    }

    void Awake()
    {
        GameExtensions.EnsureComponent(gameObject, ref _input);
    }
}
