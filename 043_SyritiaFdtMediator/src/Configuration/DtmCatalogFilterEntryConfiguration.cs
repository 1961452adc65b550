using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// One entry of the DTM catalog filter: the ProgId of a DTM that the container leaves out of
	/// its catalog.
	/// </summary>
	[XmlRoot("DtmCatalogFilterEntry")]
	public class DtmCatalogFilterEntryConfiguration : SyritiaComponentConfigurationListItem
	{
		/// <summary>
		/// Gets or sets the ProgId of the filtered DTM.
		/// </summary>
		[XmlAttribute("ProgId")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("ProgId of a DTM that is left out of the DTM catalog.")]
		public string ProgId { get; set; }
	}
}
