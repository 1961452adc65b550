namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  /// <summary>
  /// Used to specify the role different programs might play if they use remote connections. 
  /// </summary>
  public enum RemoteRole 
  {
    /// <summary>
    /// The role is unknown.
    /// </summary>
    Unknown,
    /// <summary>
    /// The application is a client to a remote backend.
    /// </summary>
    Client,
    /// <summary>
    /// The application is a server providing a backend.
    /// </summary>
    Server
  }
}
