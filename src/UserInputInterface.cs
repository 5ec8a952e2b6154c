/*
 * Binds an input interface component to the user at UserIndex, looking that user up through
 * Game.User on every call and forwarding devices and contexts to the user's input.
 */
using UnityEngine;
using Engine.Core;
using Engine.Input;

public class UserInputInterface : InputInterface
{
    public int UserIndex;

    public User User {
        get {
            return Game.User[UserIndex];
        }
    }

    public override IInputProvider Devices {
        get {
            // With no user at the index, the members fall back to null, default(T), false or doing
            // nothing; User itself returns the lookup without this check.
            if (Game.User[UserIndex] != null) {
                return Game.User[UserIndex].Input.Devices;
            }
            return null;
        }
    }

    public override T Context<T>()
    {
        if (Game.User[UserIndex] != null) {
            return Game.User[UserIndex].Input.Context<T>();
        }
        return default(T);
    }

    public override bool HasContext<T>()
    {
        if (Game.User[UserIndex] != null) {
            return Game.User[UserIndex].Input.Context<T>().IsValid;
        }
        return false;
    }

    public override void DeclareContext<T>(T inputContext)
    {
        if (Game.User[UserIndex] != null) {
            Game.User[UserIndex].Input.DeclareContext<T>(inputContext);
        }
    }
}
