using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// FDT Mediator specific configuration XML wrapper
	/// </summary>
	[XmlRoot("FdtMediatorConfiguration")]
	public class FdtMediatorConfiguration : Syritia.Components.SyritiaComponentConfiguration, IFdtMediatorConfiguration
	{
		/// <summary>
		/// Set here and again in every constructor. As a uint it cannot be negative.
		/// </summary>
		private uint recentFileListMaxListLength = DefaultRecentFileListMaxListLength;
		private string startUpOpenSelection;
		private string startUpOpenTemplate;
		private int dtmUpdatePeriod;
		private bool dtmSilentUpdate;
		private string lanSettingProxyAddress;
		private string lanSettingProxyPort;
		private bool lanSettingUseSystemCredential;
		private int lanSettingProxyIENoProxy;
		private DateTime dtmUpdateLastDate;
		private DateTime lastDTMCatalogModificationComment;
		private string lastDTMCatalogModificationFlag;
		private bool disableDTMCatalogInstalledCheck;
		private string defaultProjectDirectory;
		private string defaultTemplateDirectory;
		private int maxCountDtmInstance;
		private DtmNameDisplayPattern dtmNameDisplayPattern;
		private bool dtmNameDisplayBusAddress;
		private bool useUniqueNames;
		private bool uniqueNamesAlwaysOn;
		/// <summary>
		/// Composite format string with two placeholders. The default joins them with an
		/// underscore.
		/// </summary>
		private string uniqueNamesPattern = DefaultUniqueNamesPattern;
		private bool suppressTitleBarUpdate;
		private bool integratedProjectManagement;
		private bool topologyScanAfterTemplateLoaded;
		private bool automaticTopologyScan;
		private bool standardFunctionAfterTopologyScan;
		private bool popupErrorMessages;
		private string topologyScanMismatchURL = DefaultTopologyScanMismatchURL;
		private bool printAsHtmlDocument;
		private bool dtmCatalogShowGroupBars = DefaultDTMCatalogShowGroupBars;
		private bool dtmCatalogManagement2;
		private bool showChannels = DefaultShowChannels;
		#region default values

		/// <summary>
		/// XmlSerializer omits an attribute whose value equals its DefaultValue, and leaves the
		/// field untouched when the attribute is missing. So each constant here must match what the
		/// initializer or constructor sets. Otherwise a value equal to the default does not survive
		/// a save and reload.
		/// </summary>
		private const uint DefaultRecentFileListMaxListLength = 10;
		private const int DefaultMaxCountValue = 100;
		private const DtmNameDisplayPattern DefaultNameDisplayPattern = DtmNameDisplayPattern.ManufacturerDeviceNameAddress;
		private const bool DefaultNameDisplayBusAddress = false;
		private const bool DefaultUseUniqueNames = false;
		private const string DefaultUniqueNamesPattern = "{0}_{1}";
		private const bool DefaultUniqueNamesAlwaysOn = false;
		private const bool DefaultSuppressTitleBarUpdate = false;
		private const bool DefaultIntegratedProjectManagement = false;
		private const bool DefaultTopologyScanAfterTemplateLoaded = false;
		private const bool DefaultAutomaticTopologyScan = false;
		private const bool DefaultStandardFunctionAfterTopologyScan = false;
		private const bool DefaultPopupErrorMessages = false;
		private const string DefaultTopologyScanMismatchURL = "";
		private const bool DefaultPrintAsHtmlDocument = false;
		private const bool DefaultDTMCatalogShowGroupBars = true;
		private const bool DefaultDTMCatalogManagement2 = false;
		private const bool DefaultShowChannels = true;
		#endregion

		/// <summary>
		/// Gets or sets the path to the default project directory
		/// </summary>
		[XmlAttribute("DefaultProjectDirectory")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Path of the directory used as default project storage place.")]
		public string DefaultProjectDirectory
		{
			get
			{
				return defaultProjectDirectory;
			}
			set
			{
				// Resolved on every set, including during deserialization. Null and one-character
				// values are stored unchanged.
				defaultProjectDirectory = GetValidatedAbsolutePath(value);
			}
		}

		/// <summary>
		/// Gets or sets the path to the default template directory
		/// </summary>
		[XmlAttribute("DefaultTemplateDirectory")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Path of the directory used as default template storage place.")]
		public string DefaultTemplateDirectory
		{
			get
			{
				return defaultTemplateDirectory;
			}
			set
			{
				// Same resolution as DefaultProjectDirectory.
				defaultTemplateDirectory = GetValidatedAbsolutePath(value);
			}
		}

		/// <summary>
		/// Gets or sets the value, which selects what/if to open a project automatically at Startup. The value represents the enum 
		/// id of the start-up action.
		/// </summary>
		[XmlAttribute("StartUpOpenSelection")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Selects what/if to open a project automatically at Startup.")]
		public string StartUpOpenSelection
		{
			get
			{
				// Holds a StartUpAction enum id or one of the older numeric indexes. StartUpAction
				// maps both forms.
				return startUpOpenSelection;
			}
			set
			{
				startUpOpenSelection = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, which selects what template file to open automatically at Startup.
		/// </summary>
		[XmlAttribute("StartUpOpenTemplate")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Selects what template file to open automatically at Startup.")]
		public string StartUpOpenTemplate
		{
			get
			{
				return startUpOpenTemplate;
			}
			set
			{
				startUpOpenTemplate = value;
			}
		}

		/// <summary>
		/// Gets or sets the dtm update period selector.
		/// </summary>
		/// <value>The dtm update option.</value>
		[XmlAttribute("DTMUpdateOption")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Selects the period to check for DTM updates on the web.")]
		public int DTMUpdateOption { get { return dtmUpdatePeriod; } set { dtmUpdatePeriod = value; } }

		/// <summary>
		/// Gets or sets the dtm silent update.
		/// </summary>
		/// <value>The dtm silent update.</value>
		[XmlAttribute("DTMSilentUpdate")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Decides wether on startup a silent update should be done or if the catalog update dialog opens when DTM library changes have been detected.")]
		public bool DTMSilentUpdate { get { return dtmSilentUpdate; } set { dtmSilentUpdate = value; } }

		[XmlAttribute("LANSettingProxyAddress")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Sets the IP-Address of the Proxy Server")]
		public string LANSettingProxyAddress { get { return lanSettingProxyAddress; } set { lanSettingProxyAddress = value; } }

		/// <summary>
		/// Kept as text. No port range is checked here.
		/// </summary>
		[XmlAttribute("LANSettingProxyPort")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Sets the Port-Address of the Proxy Server")]
		public string LANSettingProxyPort { get { return lanSettingProxyPort; } set { lanSettingProxyPort = value; } }

		[XmlAttribute("LANSettingUseSystemCredential")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If checked use system credential")]
		public bool LANSettingUseSystemCredential { get { return lanSettingUseSystemCredential; } set { lanSettingUseSystemCredential = value; } }

		[XmlAttribute("LANSettingProxyIENoProxy")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If checked use system credential")]
		public int LANSettingProxyIENoProxy { get { return lanSettingProxyIENoProxy; } set { lanSettingProxyIENoProxy = value; } }

		/// <summary>
		/// Gets or sets the dtm update last date.
		/// </summary>
		/// <value>The date of the last update.</value>
		[XmlAttribute("DTMUpdateLastDate")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Selects the last date when update was performed.")]
		public DateTime DTMUpdateLastDate { get { return dtmUpdateLastDate; } set { dtmUpdateLastDate = value; } }

		/// <summary>
		/// Gets or sets the last DTM library modification date at the time the catalog was modified.
		/// </summary>
		/// <value>The last catalog modification date.</value>
		[XmlAttribute("LastDTMCatalogModificationComment")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Get the last date the DTM Catalog was last scanned.")]
		public DateTime LastDTMCatalogModificationComment { get { return lastDTMCatalogModificationComment; } set { lastDTMCatalogModificationComment = value; } }

		/// <summary>
		/// Gets or sets the global DTM library modification date flag.
		/// </summary>
		/// <value>The last library modification flag.</value>
		[XmlAttribute("LastDTMCatalogModificationFlag")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Selects the last date the DTM library was last modified.")]
		public string LastDTMCatalogModificationFlag { get { return lastDTMCatalogModificationFlag; } set { lastDTMCatalogModificationFlag = value; } }

		/// <summary>
		/// Gets or sets the disable option to check if the last DTM Catalog is installed.
		/// </summary>
		/// <value>Disable the catalog installed check.</value>
		[XmlAttribute("DisableDTMCatalogInstalledCheck")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Disable the check of last DTM Catalog installed")]
		public bool DisableDTMCatalogInstalledCheck { get { return disableDTMCatalogInstalledCheck; } set { disableDTMCatalogInstalledCheck = value; } }

		/// <summary>
		/// Gets or sets the maximum length of the project recent file list.
		/// </summary>
		/// <value>Max recent file list length.</value>
		[XmlAttribute("RecentFileListMaxListLength")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The maximum amount of DTM instance, which can be instancetiated at the same time")]
		[DefaultValue(DefaultRecentFileListMaxListLength)]
		public uint RecentFileListMaxListLength
		{
			get
			{
				return recentFileListMaxListLength;
			}
			set
			{
				recentFileListMaxListLength = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of loaded DTM instances.
		/// </summary>
		/// <value>Max dtm count.</value>
		[XmlAttribute("MaxCountDtmInstance")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The maximum amount of DTM instance, which can be instancetiated at the same time")]
		[DefaultValue(DefaultMaxCountValue)]
		public int MaxCountDtmInstance
		{
			get
			{
				return maxCountDtmInstance;
			}
			set
			{
				maxCountDtmInstance = value;
			}
		}

		/// <summary>
		/// Gets or sets the device name display pattern used for the UI.
		/// </summary>
		/// <value>Dtm name display pattern.</value>
		[XmlAttribute("DtmNameDisplayPattern")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Display pattern for the dtm name in the ui.")]
		[DefaultValue(DefaultNameDisplayPattern)]
		public DtmNameDisplayPattern DtmNameDisplayPattern
		{
			get
			{
				return dtmNameDisplayPattern;
			}
			set
			{
				dtmNameDisplayPattern = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, if the bus address is displayed as part of the device name in the UI.
		/// </summary>
		/// <value>The value, if the bus address is displayed.</value>
		[XmlAttribute("DtmNameDisplayBusAddress")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, displays the bus address as part of the pattern for the dtm name in the ui.")]
		[DefaultValue(DefaultNameDisplayBusAddress)]
		public bool DtmNameDisplayBusAddress
		{
			get
			{
				return dtmNameDisplayBusAddress;
			}
			set
			{
				dtmNameDisplayBusAddress = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, if the names in the project must be unique.
		/// </summary>
		/// <value>The value, if the names in the project must be unique.</value>
		[XmlAttribute("UseUniqueNames")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the names in the project must be unique.")]
		[DefaultValue(DefaultUseUniqueNames)]
		public bool UseUniqueNames
		{
			get
			{
				return useUniqueNames;
			}
			set
			{
				useUniqueNames = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, if channel name is shown in the project tree.
		/// </summary>
		/// <value>The value if channel name is shown in the project tree</value>
		[XmlAttribute("ShowChannels")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the name of channel is shown in the project tree.")]
		[DefaultValue(DefaultShowChannels)]
		public bool ShowChannels
		{
			get
			{
				return showChannels;
			}
			set
			{
				showChannels = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, which represents the project unique names pattern.
		/// </summary>
		/// <value>The value, which represents the project unique names pattern.</value>
		[XmlAttribute("UniqueNamesPattern")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The pattern for creation of unique names in tree.")]
		[DefaultValue(DefaultUniqueNamesPattern)]
		public string UniqueNamesPattern
		{
			get
			{
				return uniqueNamesPattern;
			}
			set
			{
				uniqueNamesPattern = value;
			}
		}

		/// <summary>
		/// If set to true the project unique option can not be switched off.
		/// </summary>
		/// <value>the value</value>
		[XmlAttribute("UniqueNamesAlwaysOn")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the unique option can not be switched off.")]
		[DefaultValue(DefaultUniqueNamesAlwaysOn)]
		public bool UniqueNamesAlwaysOn
		{
			get
			{
				return uniqueNamesAlwaysOn;
			}
			set
			{
				uniqueNamesAlwaysOn = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, which defines if the title bar will be updated after a project was loaded, saved,...
		/// </summary>
		/// <value>the value</value>
		[XmlAttribute("SuppressTitleBarUpdate")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the title bar will not be updated when a project will be loaded, save, closed,...")]
		[DefaultValue(DefaultSuppressTitleBarUpdate)]
		public bool SuppressTitleBarUpdate
		{
			get
			{
				return suppressTitleBarUpdate;
			}
			set
			{
				suppressTitleBarUpdate = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, which represents how the project is managed.
		/// </summary>
		/// <value>the value</value>
		[XmlAttribute("IntegratedProjectManagement")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the FDT project is integrated into common tool project management")]
		[DefaultValue(DefaultIntegratedProjectManagement)]
		public bool IntegratedProjectManagement
		{
			get
			{
				return integratedProjectManagement;
			}
			set
			{
				integratedProjectManagement = value;
			}
		}


		/// <summary>
		/// Gets or sets the value, which defines if scan wizard is started after a template is loaded
		/// </summary>
		/// <value>the value</value>
		[XmlAttribute("TopologyScanAfterTemplateLoaded")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, a Topology scan is started after a template is loaded")]
		[DefaultValue(DefaultTopologyScanAfterTemplateLoaded)]
		public bool TopologyScanAfterTemplateLoaded
		{
			get
			{
				return topologyScanAfterTemplateLoaded;
			}
			set
			{
				topologyScanAfterTemplateLoaded = value;
			}
		}


		/// <summary>
		/// Gets or sets the value, which defines if the scan wizard is run though automatically after a template is loaded
		/// </summary>
		/// <value>the value</value>
		[XmlAttribute("AutomaticTopologyScan")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the TopologyScanWizard is run through automatically")]
		[DefaultValue(DefaultAutomaticTopologyScan)]
		public bool AutomaticTopologyScan
		{
			get
			{
				return automaticTopologyScan;
			}
			set
			{
				automaticTopologyScan = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, which defines if OnlineParameter opened automatically after topology scan
		/// </summary>
		/// <value>the value</value>
		[XmlAttribute("StandardFunctionAfterTopologyScan")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the OnlineParameter are opened automatically after a topology scan")]
		[DefaultValue(DefaultStandardFunctionAfterTopologyScan)]
		public bool StandardFunctionAfterTopologyScan
		{
			get
			{
				return standardFunctionAfterTopologyScan;
			}
			set
			{
				standardFunctionAfterTopologyScan = value;
			}
		}


		/// <summary>
		/// Gets or sets the value, which decides whether the MessageWindow pops up if an error/warning was logged
		/// </summary>
		/// <value>the value</value>
		[XmlAttribute("PopupErrorMessages")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the Message Output Window will always be shown when an error message is logged")]
		[DefaultValue(DefaultPopupErrorMessages)]
		public bool PopupErrorMessages
		{
			get
			{
				return popupErrorMessages;
			}
			set
			{
				popupErrorMessages = value;
			}
		}

		/// <summary>
		/// Gets or sets the value, which defines the URL that should be opened if TopologyScan doesn't find a valid device
		/// </summary>
		/// <value>the value</value>
		[XmlAttribute("TopologyScanMismatchURL")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Defines the URL of the Webpage that should be shown if the TopologyScan doesn't find a valid device")]
		[DefaultValue(DefaultTopologyScanMismatchURL)]
		public string TopologyScanMismatchURL { get { return topologyScanMismatchURL; } set { topologyScanMismatchURL = value; } }

		[XmlAttribute("PrintAsHtmlDocument")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the Print output will be a HTML document")]
		[DefaultValue(DefaultPrintAsHtmlDocument)]
		public bool PrintAsHtmlDocument
		{
			get
			{
				return printAsHtmlDocument;
			}
			set
			{
				printAsHtmlDocument = value;
			}
		}

		[XmlAttribute("DTMCatalogShowGroupBars")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the DTMs in the DTM Catalog will be shown in GroupBars")]
		[DefaultValue(DefaultDTMCatalogShowGroupBars)]
		public bool DTMCatalogShowGroupBars
		{
			get
			{
				return dtmCatalogShowGroupBars;
			}
			set
			{
				dtmCatalogShowGroupBars = value;
			}
		}


		[XmlAttribute("DTMCatalogManagement2")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("If true, the DTM CatalogManagement2 Dialog is used")]
		[DefaultValue(DefaultDTMCatalogManagement2)]
		public bool DTMCatalogManagement2
		{
			get
			{
				return dtmCatalogManagement2;
			}
			set
			{
				dtmCatalogManagement2 = value;
			}
		}


		/// <summary>
		/// Creates a new instance of FdtMediatorConfiguration
		/// </summary>
		public FdtMediatorConfiguration(string defaultProjectDirectory, uint recentFileListMaxListLength)
		{
			// set the parameter
			this.defaultProjectDirectory = defaultProjectDirectory;
			// The project directory assigned above goes straight into the field and bypasses
			// GetValidatedAbsolutePath. A relative value stays relative until it is set through
			// the property.
			this.recentFileListMaxListLength = recentFileListMaxListLength;
			// Keep these defaults in step with the parameterless constructor, which is the one
			// XmlSerializer uses before applying attributes.
			maxCountDtmInstance = DefaultMaxCountValue;
			dtmNameDisplayPattern = DefaultNameDisplayPattern;
			dtmNameDisplayBusAddress = DefaultNameDisplayBusAddress;
			// Same string as StartUpAction.LoadEmptyProjectEnumId. It is replaced when the XML
			// attribute is present.
			startUpOpenSelection = "LoadEmptyProject";
		}

		/// <summary>
		/// Creates a new instance of FdtMediatorConfiguration
		/// </summary>
		public FdtMediatorConfiguration(string defaultProjectDirectory)
			: this(defaultProjectDirectory, DefaultRecentFileListMaxListLength)
		{ }

		/// <summary>
		/// Creates a new instance of FdtMediatorConfiguration
		/// </summary>
		public FdtMediatorConfiguration()
		{
			// Mirrors the defaults of the parameterized constructor.
			maxCountDtmInstance = DefaultMaxCountValue;
			recentFileListMaxListLength = DefaultRecentFileListMaxListLength;
			dtmNameDisplayPattern = DefaultNameDisplayPattern;
			dtmNameDisplayBusAddress = DefaultNameDisplayBusAddress;
			startUpOpenSelection = "LoadEmptyProject";
		}

		/// <summary>
		/// Creates an absolute path, if the given path is not absolute
		/// </summary>
		/// <param name="path">Absolute or relative path</param>
		/// <returns>Absolute path</returns>
		private static string GetValidatedAbsolutePath(string path)
		{
			// This resolution differs from the container configuration. Relative paths resolve
			// against the entry assembly's directory. Null, empty and one-character input is
			// returned unchanged instead of becoming null.
			const string UriFileInfo = "file://";
			const string UriInfo = "//";
			const string FilePart = ":";

			string result = path;

            // A length above 1 guarantees that Substring(1, 1) has a character to read.
            if ((path != null) && (path.Length > 1))
			{
				if ((false == path.Substring(1, 1).Equals(FilePart))
					&& (false == path.StartsWith(UriFileInfo))
					&& (false == path.StartsWith(UriInfo)))
				{
					// Example: with the program in "C:\Tool", "Projects" becomes
					// "C:\Tool\Projects". GetDirectoryName yields null for a root path, and the
					// input is then kept.
					var dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
					if (dir != null) result = Path.Combine(dir, path);
				}
			}

			return result;
		}

		/// <summary>
		/// Not serialized; only the StartUpOpenSelection string is written. The getter builds a new
		/// instance on every call, which maps an older numeric index to its current id. The stored
		/// string keeps its old form until set again. The setter needs a non-null value.
		/// </summary>
		[XmlIgnore]
		public StartUpAction StartUpAction
		{
			get { return new StartUpAction(StartUpOpenSelection); }
			set { StartUpOpenSelection = value.EnumId; }
		}
	}
}
