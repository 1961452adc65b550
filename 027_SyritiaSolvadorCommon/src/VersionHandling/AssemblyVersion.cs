using System;
using System.IO;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Version information for an assembly/P-file.
	/// </summary>
	public class AssemblyVersion : MarshalByRefObject
	{
		string name;
		string path;
		string version;
		bool isNative;

		public AssemblyVersion()
		{
			name = string.Empty;
			path = string.Empty;
			version = string.Empty;
		}
		public override object InitializeLifetimeService()
		{
			// Set lease to infinity
			return null;
		}
		/// <summary>
		/// The name of the assembly
		/// </summary>
		[XmlAttribute]public string Name
		{
			// Drops a trailing ".dll" in any letter case, so "Foo.DLL" is stored as "Foo". Any
			// other extension is kept.
			set
			{
				name = value;

				if (!string.IsNullOrEmpty(name) && System.IO.Path.GetExtension(name).ToLower() == ".dll")
				{
					name = name.Substring(0, name.Length - 4);
				}
			}
			get { return name; }
		}
		/// <summary>
		/// The absolute path to the assembly
		/// </summary>
		[XmlIgnore]public string Path
		{
			set { path = value; }
			get { return path; }
		}
		/// <summary>
		/// The assembly version
		/// </summary>
		[XmlAttribute]public string Version
		{
			set { version = value; }
			get { return version; }
		}
		/// <summary>
		/// Indicates if the assembly is a native (P) file
		/// </summary>
		[XmlAttribute]
		public bool IsNative
		{
			set { isNative = value; }
			get { return isNative; }
		}
	}
}
