/// <summary>
/// Anything that ServiceProviders updates once a frame.
/// </summary>
public interface IServiceProvider
{
    void Update();
}
