using System;
using System.Xml.Serialization;

namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Build information. This is the field from the module configuration file
	/// and will be moved in the future to a specific runtime version file in
	/// each profile
	/// </summary>
	public class ImageBuilderVersion
	{
		/// <summary>
		/// fileName is not written to XML. After loading, it is empty and the default name is used.
		/// </summary>
		string fileName;
		string version;

		public ImageBuilderVersion()
		{
			fileName = string.Empty;
			version = string.Empty;
		}
		/// <summary>
		/// Returns the specified image builder filename, or the default name with the version inserted e.g. imagebuilder-v5.exe
		/// </summary>
		/// <returns>appropriate imagebuilder filename</returns>
        public string GetFileNameWithVersion()
	    {
	        if (!string.IsNullOrEmpty(this.fileName))
	        {
	            return this.fileName;
	        }
	        return "imagebuilder-v" + this.version + ".exe";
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
