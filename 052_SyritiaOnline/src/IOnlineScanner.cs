using System.ComponentModel;

namespace Syritia.Online
{
  /// <summary>
  /// Hidden from IntelliSense; IOnlineManagerService repeats both members.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IOnlineScanner
  {
    /// <summary>
    /// Search for devices in the network
    /// </summary>
    void StartScan();


    /// <summary>
    /// Update PlcState of one device
    /// </summary>
    void UpdateData(IOnlineEndpoint endpoint);
  }
}
