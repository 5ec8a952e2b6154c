using System.Collections.Generic;

/// <summary>
///     Keeps track of every service provider so they can all be updated together.
/// </summary>
public static class ServiceProviders
{
    /// <summary>
    /// Never pruned, so every container ever created stays referenced and keeps being updated.
    /// </summary>
    private static readonly List<IServiceProvider> serviceProviders = new List<IServiceProvider>();

    public static void Add(IServiceProvider provider)
    {
        serviceProviders.Add(provider);
    }

    public static void Update()
    {
        foreach (var provider in serviceProviders)
        {
            provider.Update();
        }
    }
}
