using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.Fdt.Mediator
{
	/// <summary>
	/// XML element name stays fixed so saved configuration lists still load.
	/// </summary>
	// The XmlRoot stands on the other half (FdtNegativeTopologyScanConfiguration.cs).
	public partial class FdtNegativeTopologyScanConfiguration : SyritiaComponentConfigurationListItem
	{
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to deserialize.
		/// </summary>
		public FdtNegativeTopologyScanConfiguration()
		{ }
	}
}
