using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Profile containing file versions for the core part of the runtime.
	/// </summary>
	public class CoreProfile : MarshalByRefObject
	{
		string internalVersion;
		AssemblyVersion cilGeneratorVersion;
		ImageBuilderVersion imageBuilderVersion;
		MetaDumpVersion metaDumpVersion;
		List<AssemblyVersion> assemblyList;
		List<string> applicationImageFileList;
		bool isCurrent;

		public override object InitializeLifetimeService()
		{
			// Set lease to infinity
			return null;
		}
		/// <summary>
		/// The tool version objects stay null here. When they are null, XmlSerializer leaves their
		/// elements out.
		/// </summary>
		public CoreProfile()
		{
			internalVersion = string.Empty;
			assemblyList = new List<AssemblyVersion>();
			applicationImageFileList = new List<string>();
			isCurrent = false;
			cilGeneratorVersion = null;
			metaDumpVersion = null;
			imageBuilderVersion = null;
		}
		/// <summary>
		/// The version number of the profile
		/// </summary>
		[XmlAttribute]
		public string InternalVersion
		{
			set { internalVersion = value; }
			get { return internalVersion; }
		}
		/// <summary>
		/// Indicates whether the profile is active on the system
		/// </summary>
		[XmlAttribute]
		public bool IsCurrent
		{
			set { isCurrent = value; }
			get { return isCurrent; }
		}
		/// <summary>
		/// Indicate which CIL generator to use for this profile
		/// </summary>
		[XmlElement("CILGenerator")]
		public AssemblyVersion CilGeneratorVersion
		{
			set { cilGeneratorVersion = value; }
			get { return cilGeneratorVersion; }
		}
		[XmlElement("MetaDump")]
		public MetaDumpVersion MetaDumpVersion
		{
			set { metaDumpVersion = value; }
			get { return metaDumpVersion; }
		}
		/// <summary>
		/// Indicate which image builder to use for this profile
		/// </summary>
		[XmlElement("ImageBuilder")]
		public ImageBuilderVersion ImageBuilderVersion
		{
			set { imageBuilderVersion = value; }
			get { return imageBuilderVersion; }
		}
		/// <summary>
		/// List of managed assemblies required by the profile
		/// </summary>
		[XmlElement("Assembly")]
		public List<AssemblyVersion> AssemblyList
		{
			get { return assemblyList; }
		}
		/// <summary>
		/// List of files that are part of the application image
		/// </summary>
		[XmlElement("OnlineIncludeFile")]
		public List<string> ApplicationImageFileList
		{
			get { return applicationImageFileList; }
		}
	}
}
