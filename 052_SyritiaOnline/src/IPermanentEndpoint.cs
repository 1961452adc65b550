using System.ComponentModel;
using System.Net;

namespace Syritia.Online
{
  /// <summary>
  /// For components implementing endpoints that store endpoint information more permanently than IDeviceEndpoints do (i.e. also after reset)
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IPermanentEndpoint
  {
    /// <summary>
    /// Adds an endpoint to the endpoint list (together with all its sub-endpoints)
    /// </summary>
    IOnlineEndpoint AddEndpoint(
      string deviceType, 
      string deviceName, 
      string displayName, 
      string deviceVersion, 
      string communicationParameters);
    
    /// <summary>
    /// If given the address of a replacement module, the module will be added to the endpoint list.
    /// Fails if the replacement module was already added to one of the D750s
    /// </summary>
    IOnlineEndpoint AddEndpoint(IPAddress address);

    /// <summary>
    /// Removes an endpoint and all its sub-endpoints
    /// </summary>
    void DeleteEndpoint(string deviceName);
  }
}
