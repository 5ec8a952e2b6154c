/*
 * Declares the Unity component surface for reaching an input provider and per-type input contexts;
 * Device<T> forwards to whatever provider Devices returns.
 */
using UnityEngine;
using Engine.Input;

public abstract class InputInterface : MonoBehaviour
{
    public abstract IInputProvider Devices {
        get;
    }

    public abstract T Context<T>() where T : IInputContext;
    public abstract bool HasContext<T>() where T : IInputContext;
    public abstract void DeclareContext<T>(T inputContext) where T : IInputContext;

    public T Device<T>() where T : IDevice
    {
        return Devices.Device<T>();
    }
}
