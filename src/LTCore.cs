/*
 * Moves the game state machine to RunGame unless the static IsLoaded flag is already set, which
 * LTCoreLoader also sets.
 */
using ZenriVik;
using UnityEngine;

public class LTCore: MonoBehaviour
{
    public static bool IsLoaded;

    private void Start()
    {
        if (IsLoaded)
        {
            return;
        }

        // Start Game
        LTGame.Instance.GameLogic.StateMachine.Goto(GameLogic.States.RunGame, false);

        IsLoaded = true;
    }
}
