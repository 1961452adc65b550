using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// List of libraries. Each profile in a library category can
	/// depend on the same library from multiple device profiles,
	/// hence the need for a profile.
	/// </summary>
	public class LibraryProfile : MarshalByRefObject
	{
		string name;
		string internalVersion;
		string requiredProfileVersion;
		string requiredProcType;
		ProfileType requiredProfileType;
		bool isCurrent;
		List<AssemblyVersion> assemblyList;

		public LibraryProfile()
		{
			name = string.Empty;
			internalVersion = string.Empty;
			requiredProfileVersion = string.Empty;
			requiredProcType = string.Empty;
			// RequiredProfileType defaults to CoreProfile, so a file that leaves the attribute out
			// targets core profiles.
			requiredProfileType = ProfileType.CoreProfile;
			isCurrent = false;
			assemblyList = new List<AssemblyVersion>();
		}
		public override object InitializeLifetimeService()
		{
			// Set lease to infinity
			return null;
		}
		/// <summary>
		/// The name of the library profile
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			set { name = value; }
			get { return name; }
		}
		/// <summary>
		/// The version number of the library profile
		/// </summary>
		[XmlAttribute]
		public string InternalVersion
		{
			set { internalVersion = value; }
			get { return internalVersion; }
		}
		/// <summary>
		/// A library can only be used in conjunction with this version of its super profile
		/// </summary>
		/// <seealso cref="DeviceProfile.InternalVersion"/>
		/// <seealso cref="CoreProfile.InternalVersion"/>
		[XmlAttribute]
		public string RequiredProfileVersion
		{
			set { requiredProfileVersion = value; }
			get { return requiredProfileVersion; }
		}
		/// <summary>
		/// A library can only be used in conjunction with this type of its super profile
		/// </summary>
		[XmlAttribute]
		public ProfileType RequiredProfileType
		{
			set { requiredProfileType = value; }
			get { return requiredProfileType; }
		}
		/// <summary>
		/// A library can only be used in conjunction with this processor type
		/// </summary>
		[XmlAttribute]
		public string RequiredProcType
		{
			set { requiredProcType = value; }
			get { return requiredProcType; }
		}
		/// <summary>
		/// Indicates whether this profile is currently in use
		/// </summary>
		[XmlAttribute]
		public bool IsCurrent
		{
			set { isCurrent = value; }
			get { return isCurrent; }
		}
		/// <summary>
		/// List of CIL assemblies in this profile. Only relevant for CIL libraries.
		/// </summary>
		[XmlElement("Assembly")]
		public List<AssemblyVersion> AssemblyList
		{
			get { return assemblyList; }
		}
	}
}
