/*
 * Keeps the collection of known endpoints and raises EndpointsChanged when a device appears or
 * disappears. It creates endpoints through five overloads; each one adds an optional argument in
 * this order: version, communication parameters, capabilities, then user data. Endpoints are
 * removed by device name, StartScan searches for devices, and UpdateData refreshes a single
 * endpoint.
 */
using System;
using System.Collections.Generic;

namespace Syritia.Online
{
  public interface IOnlineManagerService
  {
    /// <summary>
    /// Is raised when a new device appears or an existing device disappears.
    /// </summary>
    event EventHandler EndpointsChanged;

    ICollection<IOnlineEndpoint> Endpoints
    {
      get;
    }

    IOnlineEndpoint CreateEndpoint(string deviceType, string deviceName, string displayName);

    IOnlineEndpoint CreateEndpoint(string deviceType, string deviceName, string displayName, string deviceVersion);

    IOnlineEndpoint CreateEndpoint(string deviceType, string deviceName, string displayName, string deviceVersion,
      string communicationParameters);

    IOnlineEndpoint CreateEndpoint(string deviceType, string deviceName, string displayName, string deviceVersion,
      string communicationParameters, Dictionary<string, string> capabilities);

    IOnlineEndpoint CreateEndpoint(string deviceType, string deviceName, string displayName, string deviceVersion,
      string communicationParameters, Dictionary<string, string> capabilities, Dictionary<string, object> userData);
    
    /// <summary>
    /// Identifies the endpoint to remove by its device name, not by object reference.
    /// </summary>
    void DestroyEndpoint(string deviceName);

    /// <summary>
    /// Search for devices
    /// </summary>
    void StartScan();

    void UpdateData(IOnlineEndpoint endpoint);
  }
}
