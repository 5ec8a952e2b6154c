/// <summary>
/// Marker for a service.
/// </summary>
public interface IService
{
}
