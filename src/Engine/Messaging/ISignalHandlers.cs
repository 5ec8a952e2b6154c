namespace Engine.Messaging
{
    /// <summary>
    /// Non-generic base of SignalHandlers&lt;T&gt;, so handler lists of every signal type can share one dictionary.
    /// </summary>
    public interface ISignalHandlers
    {
    }
}
