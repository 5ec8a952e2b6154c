/// <summary>
/// A service that its container updates once a frame.
/// </summary>
public interface IUpdatableService
{
    void UpdateService();
}
