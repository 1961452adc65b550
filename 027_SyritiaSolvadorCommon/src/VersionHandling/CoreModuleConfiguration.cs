using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Class for storing module information for the core part of the runtime.
	/// </summary>
	public class CoreModuleConfiguration : MarshalByRefObject
	{
		List<CoreProfile> profileList = null;

		public override object InitializeLifetimeService()
		{
			// Set lease to infinity
			return null;
		}
		public CoreModuleConfiguration()
		{
			profileList = new List<CoreProfile>();
		}

		/// <summary>
		/// List of original profiles
		/// </summary>
		[XmlElement("Profile")]
		public List<CoreProfile> ProfileList
		{
			get { return profileList; }
		}
	}	
}
