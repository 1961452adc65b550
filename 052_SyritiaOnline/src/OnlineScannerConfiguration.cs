/*
 * XML-serializable configuration item, stored as a Scanner element, whose ComponentName attribute
 * names the component that implements the scanner.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.Online
{
  [XmlRoot("Scanner")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class OnlineScannerConfiguration : SyritiaComponentConfigurationListItem
  {
    [XmlAttribute
    , Description("The name of the component that implements the scanner.")]
    public string ComponentName { get; set; }
  }
}
