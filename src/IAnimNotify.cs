/// <summary>
/// Marks the notifies an AnimEventListener can be asked to listen for.
/// </summary>
public interface IAnimNotify
{
}
