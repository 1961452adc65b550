using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.Online
{
  /// <summary>
  /// Serialized as an SolvadorScanConfiguration element; both addresses are kept as raw attribute text
  /// and are not parsed here.
  /// </summary>
  [XmlRoot("SolvadorScanConfiguration")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class SolvadorScanConfiguration : SyritiaComponentConfigurationListItem
  {
    [XmlAttribute]
    [Category("General")]
    [Description("The startaddress of the scan.")]
    public string StartAddress { get; set; }

    [XmlAttribute]
    [Category("General")]
    [Description("The endaddress of the scan")]
    public string EndAddress { get; set; }
  }
}
