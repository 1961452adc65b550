using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// The application's identification; the mediator compares its GUID with the full version's.
	/// </summary>
	[XmlRoot("ApplicationConfiguration")]
	public class ApplicationConfiguration : SyritiaComponentConfiguration
	{
		/// <summary>
		/// Gets or sets the GUID of the application.
		/// </summary>
		[XmlAttribute("ApplicationGuid")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("GUID of the application.")]
		public string ApplicationGuid { get; set; }
	}
}
