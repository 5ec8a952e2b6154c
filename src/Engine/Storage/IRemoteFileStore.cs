namespace Engine.Storage
{
    /// <summary>
    /// A file store on a remote host, usable only while connected.
    /// </summary>
    public interface IRemoteFileStore
    {
        bool IsConnected { get; }
    }
}
