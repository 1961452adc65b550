using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Configuration of libraries in a library category. Profiles
	/// can depend on more than one library category, for instance
	/// a CIL device modules can be linked agains CIL and Native
	/// libraries.
	/// </summary>
	public class LibraryModuleConfiguration : MarshalByRefObject
	{
		/// <summary>
		/// path is not written to XML. It is set after loading from the file's own location.
		/// </summary>
		string path;
		List<LibraryProfile> profileList;

		public LibraryModuleConfiguration()
		{
			path = string.Empty;
			profileList = new List<LibraryProfile>();
		}
		public override object InitializeLifetimeService()
		{
			// Set lease to infinity
			return null;
		}
		/// <summary>
		/// The absolute path to the library category user file
		/// </summary>
		/// <seealso cref="Library.Path"/>
		[XmlIgnore]
		public string Path
		{
			set { path = value; }
			get { return path; }
		}
		/// <summary>
		/// List of library profiles for this category
		/// </summary>
		[XmlElement("Profile")]
		public List<LibraryProfile> ProfileList
		{
			get { return profileList; }
		}
	}
}
