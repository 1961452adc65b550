using System;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Build information. This is the field from the module configuration file
	/// and will be moved in the future to a specific runtime version file in
	/// each profile
	/// </summary>
	public class MetaDumpVersion : MarshalByRefObject
	{
		string fileName;
		string version;

		public MetaDumpVersion()
		{
			fileName = string.Empty;
			version = string.Empty;
		}
		public override object InitializeLifetimeService()
		{
			// Set lease to infinity
			return null;
		}
		/// <summary>
		/// Returns the specified metadump filename, or the default name with the version inserted e.g. metadump-v5.exe
		/// </summary>
		/// <returns>Metadump filename</returns>
        public string GetFileNameWithVersion()
		{
			if (!string.IsNullOrEmpty(this.fileName))
			{
				return this.fileName;
			}
			return "metadump-v" + this.version + ".exe";
		}
		[XmlIgnore]
		public string FileName
		{
			set { fileName = value; }
			get { return fileName; }
		}
		/// <summary>
		/// The build version number of the runtime used
		/// </summary>
		[XmlAttribute]
		public string Version
		{
			set { version = value; }
			get { return version; }
		}
	}
}
