using System;
using UnityEngine;

public interface IGameService {}

/// <summary>
/// Manages retrieval of game services
/// </summary>
public static class GameServices
{
    /// <summary>
    /// Creating this also adds it to ServiceProviders, so ServiceProviders.Update updates game
    /// services as well.
    /// </summary>
    static readonly ServiceContainer<IGameService> m_services = new ServiceContainer<IGameService>();

    /// <summary>
    /// Excutes a command on a given service type if that service type exists
    /// </summary>
    public static void TryExecute<T>(Action<T> command) where T : IGameService
    {
        T service;
        if(Find(out service))
        {
           command(service);
        }
    }

    /// <summary>
    /// Alias for TryExecute
    /// </summary>
    public static void Try<T>(Action<T> command) where T : IGameService
    {
        TryExecute(command);
    }

    /// <summary>
    /// Gets the service object of the requested type.
    /// </summary>
    public static T Get<T>() where T : IGameService
    {
        return m_services.Get<T>();
    }

    public static bool Find<T>(out T out_service) where T : IGameService
    {
        return m_services.Find(out out_service);
    }

    public static void Register<T>(T provider) where T : IGameService
    {
        m_services.Register(provider);
    }

    /// <summary>
    /// Removes whatever is registered under T. The provider argument is ignored.
    /// </summary>
    public static void UnRegister<T>(T provider) where T : IGameService
    {
        m_services.RemoveService<T>();
    }
    
    public static void Update()
    {
        m_services.Update();
    }
}
