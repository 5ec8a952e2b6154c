/*
 * Broadcasts an ExitGame signal when this object is clicked while the menu input context on its
 * UserInputInterface is valid.
 */
using ZenriVik.MainMenu.Signals;
using UnityEngine;

[RequireComponent(typeof(UserInputInterface))]
public class ExitGameInteraction : MonoBehaviour
{
    UserInputInterface _input = null;

    void OnMouseDown()
    {
        if (_input.Context<MainMenuInputContext>().IsValid)
        {
            ZenriVik.LTGame.Broadcast(new ExitGame());
        }
    }

    void Awake()
    {
		GameExtensions.EnsureComponent(gameObject, ref _input);
    }
}
