using Syritia.Components;
using System.Xml.Serialization;

namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// The section Syritia.Fdt.User.Configuration, which the mediator reads at start; the user
	/// level itself comes from the current user's rights.
	/// </summary>
	[XmlRoot("FdtUserConfiguration")]
	public class FdtUserConfiguration : SyritiaComponentConfiguration
	{
	}
}
