/*
 * Describes one local assembly by path, file name, version and MD5 checksum, each written as an
 * XML attribute by XmlSerializer. Every value starts as an empty string rather than null, so an
 * unset property is still written as an empty attribute instead of being left out.
 * LocalAssemblyVersionList collects these entries under Version elements.
 */
using System;
using System.IO;
using Syritia.Components;
using Syritia.Compiler;
using System.Xml.Serialization;

namespace Syritia.Solvador.VersionHandling
{
	public class LocalAssemblyVersion
	{
		// Variables
		private String m_sPath;
		private String m_sFileName;
		private String m_sVersion;
		private String m_sMD5Sum;

		// Methods
		public LocalAssemblyVersion ()
		{
			this.m_sPath = String.Empty;
			this.m_sFileName = String.Empty;
			this.m_sVersion = String.Empty;
			this.m_sMD5Sum = String.Empty;
		}

		[XmlAttribute]
		public String Path
		{
			get
			{
				return this.m_sPath;
			}
			set
			{
				this.m_sPath = value;
			}
		}

		[XmlAttribute]
		public String FileName
		{
			get
			{
				return this.m_sFileName;
			}
			set
			{
				this.m_sFileName = value;
			}
		}

		[XmlAttribute]
		public String Version
		{
			get
			{
				return this.m_sVersion;
			}
			set
			{
				this.m_sVersion = value;
			}
		}

		[XmlAttribute]
		public String MD5Sum
		{
			get
			{
				return this.m_sMD5Sum;
			}
			set
			{
				this.m_sMD5Sum = value;
			}
		}
	}
}
