using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Object library. A device profile can optionally use zero or more object libraries
	/// </summary>
	public class Library : MarshalByRefObject
	{
		string name;
		string path;
		string internalVersion;
		List<AssemblyVersion> assemblyList;

		public Library()
		{
			name = string.Empty;
			path = string.Empty;
			internalVersion = string.Empty;
			assemblyList = new List<AssemblyVersion>();
		}
		public override object InitializeLifetimeService()
		{
			// Set lease to infinity
			return null;
		}
		/// <summary>
		/// The name of the library
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			set { name = value; }
			get { return name; }
		}
		/// <summary>
		/// The absolute path to the library directory
		/// </summary>
		[XmlAttribute]
		public string Path
		{
			set { path = value; }
			get { return path; }
		}
		/// <summary>
		/// The version of the library
		/// </summary>
		[XmlAttribute]
		public string InternalVersion
		{
			set { internalVersion = value; }
			get { return internalVersion; }
		}
		/// <summary>
		/// List of assemblies within this library. Only used for CIL librariers.
		/// </summary>
		[XmlElement("Assembly")]
		public List<AssemblyVersion> AssemblyList
		{
			get { return assemblyList; }
		}
	}
}
