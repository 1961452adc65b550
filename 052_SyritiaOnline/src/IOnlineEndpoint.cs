/*
 * Describes one device that can be reached online. Its name and type are read-only, while its
 * version, display name and communication parameters can be edited. It also holds capability and
 * user-data dictionaries and a dictionary of channels, which are created and destroyed by channel
 * name.
 */
using System.Collections.Generic;

namespace Syritia.Online
{
  public interface IOnlineEndpoint
  {
    string DeviceName
    {
      get;
    }

    string DeviceType
    {
      get;
    }

    string DeviceVersion
    {
      get;
      set;
    }

    IDictionary<string, string> Capabilities
    {
      get;
    }

    string DisplayName
    {
      get;
      set;
    }

    string CommunicationParameters
    {
      get;
      set;
    }

    IDictionary<string, object> UserData
    {
      get;
    }

    IDictionary<string, IOnlineChannel> Channels
    {
      get;
    }

    IOnlineChannel CreateChannel(string channelName);
    void DestroyChannel(string channelName);
  }
}
