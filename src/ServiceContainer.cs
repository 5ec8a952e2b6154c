/// <summary>
///     Generic collection which implements the IServiceProvider interface.
/// </summary>
/// <typeparam name="TService">The base type of the services which will be provided.</typeparam>
public class ServiceContainer<TService> : IServiceProvider, System.Collections.Generic.IEnumerable<TService>
{
    private readonly System.Collections.Generic.Dictionary<System.Type, TService> m_services = new System.Collections.Generic.Dictionary<System.Type, TService>();

    public ServiceContainer()
    {
        ServiceProviders.Add(this);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    ///     Registers an instance of a service implementation with the service provider.
    /// </summary>
    public void Register<T>(T provider) where T : TService
    {
        // The key is the compile-time T, not the runtime type. An object registered as a concrete
        // type cannot be found through its interface.
        var type = typeof(T);
        if (m_services.ContainsKey(type))
        {
            // Registering the same type again replaces the previous instance.
            m_services[type] = provider;
        }
        else
        {
            m_services.Add(type, provider);
        }
    }

    /// <summary>
    ///     Removes a previously registered service instance.
    /// </summary>
    /// <typeparam name="T">The type of service to be removed.</typeparam>
    public bool RemoveService<T>()
    {
        return m_services.Remove(typeof(T));
    }

    /// <summary>
    ///     Gets an instance of an implementation for the specified service.
    /// </summary>
    /// <typeparam name="T">The type of service to get.</typeparam>
    public T Get<T>() where T : TService
    {
        T t;
        Find(out t);
        return t;
    }

    /// <summary>
    ///     Attempts to get an instance of an implementation for the specified service.
    /// </summary>
    /// <typeparam name="T">The type of service to find.</typeparam>
    /// <param name="out_service">Returns the instance of the service if it was found.</param>
    public bool Find<T>(out T out_service) where T : TService
    {
        TService service;
        if (m_services.TryGetValue(typeof(T), out service))
        {
            // The cast always succeeds, because Register stored this value under typeof(T) with T
            // : TService.
            out_service = (T) service;
            return true;
        }

        out_service = default(T);

        return false;
    }

    public System.Collections.Generic.IEnumerator<TService> GetEnumerator()
    {
        return m_services.Values.GetEnumerator();
    }

    public void Update()
    {
        // A service that registers or removes services during UpdateService changes the dictionary
        // while it is being enumerated, which throws.
        foreach (var service in m_services)
        {
            var updateableService = service.Value as IUpdatableService;

            if (updateableService != null)
            {
                updateableService.UpdateService();
            }
        }
    }
}
