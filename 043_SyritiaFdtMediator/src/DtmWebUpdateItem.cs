using System;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.Mediator {
	/// <summary>
	/// Describes a module that can be updated via the web update service.
	/// </summary>
	public class DtmWebUpdateItem : IDtmWebUpdateItem {
		/// <summary>
		/// Plain property bag with no validation. GetModuleItem sets this to Guid.Empty.
		/// </summary>
		private Guid	systemTag;
		/// <summary>
		/// Holds the MSI upgrade code read from the registry, not the product code of the newest
		/// installed product.
		/// </summary>
		private string	moduleID;
		private string	moduleName;
		private string	uploadTime;
		private string	buildVersion;
		private string	buildTime;
		/// <summary>
		/// Derived from Version with the dots removed, so "1.4.2" gives 142, and 0 when the result
		/// is not an integer.
		/// </summary>
		private int		buildNumber;
		/// <summary>
		/// Compared with the installed version by string inequality when deciding what to offer.
		/// </summary>
		private string	version;
		private string	oldversion;
		private string	vendor;
		private string	downloadURI;
		private object	tag;
		private string	comment;
		private string	webServiceURI;
		private string	updateRate;
		private string	proxyAddress;
		/// <summary>
		/// Kept as a string but converted with Convert.ToInt16 when a download uses it, so it must
		/// be numeric and at most 32767.
		/// </summary>
		private string	proxyPort;
		private bool	systemCredential;
		/// <summary>
		/// Proxy mode read by DownloadAndInstall. A value of 1 uses ProxyAddress and ProxyPort when
		/// the system proxy is off, and 2 uses the system proxy when it is on. Other values keep
		/// the web client's default.
		/// </summary>
		private int		noProxyProxyIE;

		/// <summary>
		/// Returns the system tag.
		/// </summary>
		public Guid SystemTag {
			get{return systemTag;}
			set{systemTag = value;}
		}

		/// <summary>
		/// Returns the module id.
		/// </summary>
		public string ModuleID {
			get{return moduleID;}
			set{moduleID = value;}
		}

		/// <summary>
		/// Returns the module name.
		/// </summary>
		public string ModuleName {
			get{return moduleName;}
			set{moduleName = value;}
		}

		/// <summary>
		/// Returns the upload time.
		/// </summary>
		public string UploadTime {
			get{return uploadTime;}
			set{uploadTime = value;}
		}

		/// <summary>
		/// Returns the build time.
		/// </summary>
		public string BuildTime {
			get{return buildTime;}
			set{buildTime = value;}
		}

		/// <summary>
		/// Returns the build version.
		/// </summary>
		public string BuildVersion {
			get{return buildVersion;}
			set{buildVersion = value;}
		}

		/// <summary>
		/// Returns the build number.
		/// </summary>
		public int BuildNumber {
			get{return buildNumber;}
			set{buildNumber = value;}
		}

		/// <summary>
		/// Returns the version.
		/// </summary>
		public string Version {
			get{return version;}
			set{version = value;}
		}

		/// <summary>
		/// Returns the vendor.
		/// </summary>
		public string Vendor {
			get{return vendor;}
			set{vendor = value;}
		}

		/// <summary>
		/// Returns the download URI.
		/// </summary>
		public string DownloadURI {
			get{return downloadURI;}
			set{downloadURI = value;}
		}

		/// <summary>
		/// Returns the comment.
		/// </summary>
		public string Comment {
			get{return comment;}
			set{comment = value;}
		}

		/// <summary>
		/// Returns the tag.
		/// </summary>
		public object Tag {
			get{return tag;}
			set{tag = value;}
		}

		/// <summary>
		/// Returns the web service URI.
		/// </summary>
		public string WebServiceURI {
			get{return webServiceURI;}
			set{webServiceURI = value;}
		}

		/// <summary>
		/// Returns the update rate.
		/// </summary>
		public string UpdateRate {
			get{return updateRate;}
			set{updateRate = value;}
		}

		/// <summary>
		/// Returns the old version.
		/// </summary>
		public string OldVersion {
			get{return oldversion;}
			set{oldversion = value;}
		}

		/// <summary>
		/// Returns the proxy address.
		/// </summary>
		public string ProxyAddress {
			get{return proxyAddress;}
			set{proxyAddress = value;}
		}

		/// <summary>
		/// Returns the proxy port.
		/// </summary>
		public string ProxyPort {
			get{return proxyPort;}
			set{proxyPort = value;}
		}

		/// <summary>
		/// Returns if the system credentials are used.
		/// </summary>
		public bool SystemCredential {
			get{return systemCredential;}
			set{systemCredential = value;}
		}

		/// <summary>
		/// Returns the proxy mode.
		/// </summary>
		public int NoProxyProxyIE {
			get{return noProxyProxyIE;}
			set{noProxyProxyIE = value;}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DtmWebUpdateItem"/> class.
		/// </summary>
		public DtmWebUpdateItem() {
		}
	}
}
