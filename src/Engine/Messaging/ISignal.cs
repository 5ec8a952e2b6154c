namespace Engine.Messaging
{
    /// <summary>
    /// Marker for anything that can be broadcast to listeners or sent to a state.
    /// </summary>
    public interface ISignal
    {
    }
}
