/*
 * Parameterless marker signals: the class alone carries the meaning, since GameState looks up
 * handlers by a signal's runtime type.
 */
using UnityEngine;
using Engine.Systems.FSM;

public class PresentedOnPlateSignal: IStateSignal
{
    public PresentedOnPlateSignal()
    {
    }

}


public class LoseGameSignal: IStateSignal
{
    public LoseGameSignal()
    {
    }

}


/// <summary>
/// Handled by both the play and end state bases, which then reload the current level.
/// </summary>
public class RestartLevelSignal: IStateSignal
{
    public RestartLevelSignal()
    {
    }
}


public class NextLevelSignal: IStateSignal
{
    public NextLevelSignal()
    {
    }
}

public class ReturnToMenuSignal: IStateSignal
{
    public ReturnToMenuSignal()
    {
    }
}
