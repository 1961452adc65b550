using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator.Configuration;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace Syritia.Fdt.Mediator.Configuration
{
	/// <summary>
	/// Storing the startup configuration for the FDT-Container including the optional thread constellation and
	/// the location of a xml schema cache
	/// </summary>
	[XmlRoot("FdtContainerConfiguration")]
	public class FdtContainerConfiguration : SyritiaComponentConfiguration
	{
		/// <summary>
		/// The threading fields are never assigned by the constructors. A new instance holds each
		/// enum's zero value until a setter or the XML reader changes it. For ApartmentState that
		/// zero value is STA, which matches DefaultThreadApartmentState.
		/// </summary>
		private ThreadUsage fdtOperationsThreadUsage;
		private ThreadUsage onlineOperationsThreadUsage;
		private ApartmentState threadApartmentState;
		private string xmlSchemaCachePath;

		private const ApartmentState DefaultThreadApartmentState = ApartmentState.STA;
		private const ThreadUsage DefaultFdtOperationsThreadUsage = ThreadUsage.SingleThreaded;
		private const ThreadUsage DefaultOnlineOperationsThreadUsage = ThreadUsage.SingleThreaded;
		private const bool DefaultPrivateDialogsEnabled = true;

		/// <summary>
		/// Gets or sets the location of the xml schema cache
		/// </summary>
		[XmlAttribute("XmlSchemaCachePath")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("Path of the directory used as XML schema cache.")]
		public string XmlSchemaCachePath
		{
			get
			{
				// A null path reads back as an empty string, so callers never get null. This
				// covers the parameterless constructor and null or empty input.
				if (this.xmlSchemaCachePath == null)
				{
					return string.Empty;
				}

				return this.xmlSchemaCachePath;
			}
			set
			{
				// XmlSerializer also goes through this setter, so a relative path read from the
				// file is resolved while loading.
				this.xmlSchemaCachePath = GetValidatedAbsolutePath(value);
			}
		}

		private bool privateDialogsEnabled = DefaultPrivateDialogsEnabled;

		/// <summary>
		/// Gets or sets the status if private dialogs are enabled and therefore usable
		/// </summary>
		[XmlAttribute("PrivateDialogsEnabled")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The status if private dialogs are enabled and therefore usable.")]
		[DefaultValue(DefaultPrivateDialogsEnabled)]
		public bool PrivateDialogsEnabled
		{
			get
			{
				return this.privateDialogsEnabled;
			}
			set
			{
				this.privateDialogsEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the status if multi threading is enabled and which Apartment type is used for FDT
		/// and Online thread
		/// </summary>
		[XmlAttribute("ThreadApartmentState")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The status if multi threading is enabled, which Apartment type is used for FDT and Online thread.")]
		[DefaultValue(DefaultThreadApartmentState)]
		public ApartmentState ThreadApartmentState
		{
			get
			{
				return this.threadApartmentState;
			}
			set
			{
				this.threadApartmentState = value;
			}
		}

		/// <summary>
		/// Gets or sets the status of the thread usage for the FDT operations of the FDT-Container
		/// </summary>
		[XmlAttribute("FdtOperationsThreadUsage")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The status of the thread usage for the FDT operations of the FDT-Container.")]
		[DefaultValue(DefaultFdtOperationsThreadUsage)]
		public ThreadUsage FdtOperationsThreadUsage
		{
			get
			{
				return this.fdtOperationsThreadUsage;
			}
			set
			{
				this.fdtOperationsThreadUsage = value;
			}
		}

		/// <summary>
		/// Gets or sets the status of the thread usage for the Online operations of the FDT-Container
		/// </summary>
		[XmlAttribute("OnlineOperationsThreadUsage")]
		[RefreshProperties(RefreshProperties.All)]
		[Description("The status of the thread usage for the Online operations of the FDT-Container.")]
		[DefaultValue(DefaultOnlineOperationsThreadUsage)]
		public ThreadUsage OnlineOperationsThreadUsage
		{
			get
			{
				return this.onlineOperationsThreadUsage;
			}
			set
			{
				this.onlineOperationsThreadUsage = value;
			}
		}

		/// <summary>
		/// Creates a new instance of FdtContainerConfiguration
		/// </summary>
		/// <param name="xmlSchemaPath">Location of the XML schema cache</param>
		/// <param name="privateDialogsEnabled">
		/// Status if private dialogs are enabled and therefore usable
		/// </param>
		public FdtContainerConfiguration(string xmlSchemaPath, bool privateDialogsEnabled)
		{
			// Uses the same resolution as the XmlSchemaCachePath setter.
			this.xmlSchemaCachePath = GetValidatedAbsolutePath(xmlSchemaPath);
			this.privateDialogsEnabled = privateDialogsEnabled;
		}

		/// <summary>
		/// Creates a new instance of FdtContainerConfiguration using default values
		/// </summary>
		public FdtContainerConfiguration()
		{
			this.privateDialogsEnabled = DefaultPrivateDialogsEnabled;
		}

		/// <summary>
		/// Creates an absolute path, if the given path is not absolute
		/// </summary>
		/// <param name="path">Absolute or relative path</param>
		/// <returns>Absolute path</returns>
		private static string GetValidatedAbsolutePath(string path)
		{
			// Relative paths are resolved against the CommonApplicationData folder. Drive paths
			// and URI-style paths are kept as given.
			const string UriFileInfo = "file://";
			const string UriInfo = "//";
			const string FilePart = ":";

			string result = null;

			// Null or empty input yields null, which the getter turns into an empty string.
			if ((path != null) && (path.Length > 0))
			{
				if ((false == path.Substring(1, 1).Equals(FilePart))
					&& (false == path.StartsWith(UriFileInfo))
					&& (false == path.StartsWith(UriInfo)))
				{
					// Example: "Schemas" becomes "<CommonApplicationData>\Schemas". Path.Combine
					// returns the second argument alone when it is rooted, so "\Cache" stays
					// "\Cache".
					result = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), path);
				}
				else
				{
					result = path;
				}
			}

			return result;
		}
	}
}
