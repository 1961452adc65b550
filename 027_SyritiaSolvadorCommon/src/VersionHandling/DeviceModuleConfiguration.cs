using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Configuration of the modules available in a device category.
	/// </summary>
	public class DeviceModuleConfiguration : MarshalByRefObject
	{
		List<DeviceProfile> profileList = null;

		public DeviceModuleConfiguration()
		{
			profileList = new List<DeviceProfile>();
		}
		public override object InitializeLifetimeService()
		{
			// Set lease to infinity
			return null;
		}
		/// <summary>
		/// List of device profiles
		/// </summary>
		[XmlElement("Profile")]
		public List<DeviceProfile> ProfileList
		{
			get { return profileList; }
		}
	}
}
