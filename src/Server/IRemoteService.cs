namespace Server
{
    /// <summary>
    ///     A service that talks to a remote host, found through Remote.Services.
    /// </summary>
    public interface IRemoteService
    {
    }
}
