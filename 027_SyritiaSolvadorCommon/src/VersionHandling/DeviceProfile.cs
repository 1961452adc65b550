using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Files in each profile supplied for a certain device category.
	/// Indicates what files must be used by each device category and allows
	/// for partial overriding by deployments.
	/// </summary>
	public class DeviceProfile
	{
		string name;
		string internalVersion;
		string coreProfileVersion;
		AssemblyVersion cilGeneratorVersion;
		CilCompilerVersion cilCompilerVersion;
		ImageBuilderVersion imageBuilderVersion;
		MetaDumpVersion metaDumpVersion;
		DeviceDescription deviceDescription;
        VirtualLimitation virtualLimitation;
        bool downloadPouInfoList;
        bool downloadSfcPouList;
        bool simulationSupported;
		TaskProperties taskProperties;
		List<AssemblyVersion> assemblyList;
		List<string> applicationImageFileList;
		List<EventMapping> eventMappingList;
		bool isDefault;
		bool isCurrent;
        UpdateType updateType;
		List<PreInitializedIOs> preInitializedIOsList;

		public DeviceProfile()
		{
            // New profiles ask the user before updating, unless the XML says otherwise.
            updateType = UpdateType.AskUser;
            name = string.Empty;
			internalVersion = string.Empty;
			coreProfileVersion = string.Empty;
			isDefault = false;
			isCurrent = false;
			assemblyList = new List<AssemblyVersion>();
			applicationImageFileList = new List<string>();
			cilGeneratorVersion = null;
			cilCompilerVersion = null;
            simulationSupported = false;
			metaDumpVersion = null;
			imageBuilderVersion = null;
			// These objects start with their own defaults, so a file that leaves the element out
			// still gets usable limits.
			deviceDescription = new DeviceDescription();
            virtualLimitation = new VirtualLimitation();
            downloadPouInfoList = false;
            downloadSfcPouList = false;
			taskProperties = new TaskProperties();
			eventMappingList = new List<EventMapping>();
			preInitializedIOsList = new List<PreInitializedIOs>();
		}
		/// <summary>
		/// The name of the profile
		/// </summary>
		[XmlAttribute]
		public string Name
		{
			set { name = value; }
			get { return name; }
		}
		/// <summary>
		/// Internal version of the profile. "x.x.x" where x is a number.
		/// </summary>
		[XmlAttribute]
		public string InternalVersion
		{
			set { internalVersion = value; }
			get { return internalVersion; }
		}
		/// <summary>
		/// The internal version of the corresponding core profile.
		/// </summary>
		[XmlAttribute]
		public string CoreProfileVersion
		{
			set { coreProfileVersion = value; }
			get { return coreProfileVersion; }
		}
		/// <summary>
		/// Indicates whether this profile is default. There can be only
		/// one default profile at a time.
		/// </summary>
		[XmlAttribute]
		public bool IsDefault
		{
			set { isDefault = value; }
			get { return isDefault; }
		}
		/// <summary>
		/// Indicates whether this profile is current (in use), there may be 
		/// one current profile per device category.
		/// </summary>
		[XmlAttribute]
		public bool IsCurrent
		{
			set { isCurrent = value; }
			get { return isCurrent; }
		}
        /// <summary>
        /// Indicates whether IEC application will by default be updated on device download, or
        /// if user input is required.
        /// </summary>
        [XmlAttribute]
        public UpdateType UpdateType
        {
            set { updateType = value; }
            get { return updateType; }
        }
		/// <summary>
		/// Indicates which CIL generator to use for this profile
		/// </summary>
		[XmlElement("CILGenerator")]
		public AssemblyVersion CilGeneratorVersion
		{
			set { cilGeneratorVersion = value; }
			get { return cilGeneratorVersion; }
		}
		/// <summary>
		/// Indicates which CIL compiler to use for this profile 
		/// </summary>
		[XmlElement("CILCompiler")]
		public CilCompilerVersion CilCompilerVersion
		{
			set { cilCompilerVersion = value; }
			get { return cilCompilerVersion; }
		}
		/// <summary>
		/// Indicates whether simulation is supported for this profile or not.
		/// </summary>
		[XmlElement("SimulationSupported")]
		public bool SimulationSupported
		{
			set { this.simulationSupported = value; }
			get { return this.simulationSupported; }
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
		/// Description of the device category for this profile.
		/// Resolution, VbCorrectionValue and TimeResolution is in nanoseconds.
		/// </summary>
		[XmlElement("DeviceDescription")]
		public DeviceDescription DeviceDescription
		{
			set { deviceDescription = value; }
			get { return deviceDescription; }
		}
        /// <summary>
        /// The virtual limitation of the device
        /// </summary>
        [XmlElement("VirtualLimitation")]
        public VirtualLimitation VirtualLimitation
        {
            set { virtualLimitation = value; }
            get { return virtualLimitation; }
        }
        /// <summary>
        /// Indicates whether the pou info list shall be downloaded to the device or not.
        /// </summary>
        [XmlElement("DownloadPouInfoList")]
        public bool DownloadPouInfoList
        {
            set { this.downloadPouInfoList = value; }
            get { return this.downloadPouInfoList; }
        }
        /// <summary>
        /// Indicates whether the SFC pou list shall be downloaded to the device or not.
        /// </summary>
        [XmlElement("DownloadSfcPouList")]
        public bool DownloadSfcPouList
        {
            set { this.downloadSfcPouList = value; }
            get { return this.downloadSfcPouList; }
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
		/// <summary>
		/// List of hardware and software interrupts available by this profile
		/// </summary>
		[XmlElement("EventMapping")]
		public List<EventMapping> EventMappingList
		{
			get { return eventMappingList; }
		}
		/// <summary>
		/// The task configuration available by this profile
		/// </summary>
		[XmlElement("TaskProperties")]
        [CLSCompliant(false)]
		public TaskProperties TaskProperties
		{
			set { taskProperties = value; }
			get { return taskProperties; }
		}
		/// <summary>
		/// List of pre-initialized IOs available by this profile
		/// </summary>
		[XmlElement("PreInitializedIOs")]
		public List<PreInitializedIOs> PreInitializedIOsList
		{
			get { return preInitializedIOsList; }
		}
	}
}
