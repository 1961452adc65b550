using System.ComponentModel;
using Syritia.Components;
using System.Xml.Serialization;

namespace Syritia.Online
{
  /// <summary>
  /// A ChannelFactory element; each entry names a factory component and a device type, both written
  /// as attributes.
  /// </summary>
  [XmlRoot("ChannelFactory")]
  public class ChannelFactoryConfiguration : SyritiaComponentConfigurationListItem
  {
    /// <summary>
    /// The name of the component that implements the factory.
    /// </summary>
    [XmlAttribute
      , Description("The name of the component that implements the factory.")]
    public string ComponentName { get; set; }

    /// <summary>
    /// Device type that is passed to CreateEndPoint of IOnlineManager.
    /// </summary>
    [XmlAttribute
      , Description("Device type that is passed to CreateEndPoint of IOnlineManager.")]
    public string DeviceType { get; set; }
  }
}
