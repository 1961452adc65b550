/*
 * Named, XML-serializable list of LocalAssemblyVersion entries, with Name written as an attribute.
 */
using System;
using Syritia.Components;
using Syritia.Compiler;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Syritia.Solvador.VersionHandling
{
	public class LocalAssemblyVersionList
	{
		// Variables
		private String m_sName;
		private List<LocalAssemblyVersion> m_pVersions;

		// Methods
		public LocalAssemblyVersionList ()
		{
			this.m_sName = String.Empty;
			this.m_pVersions = new List<LocalAssemblyVersion>();
		}

		[XmlAttribute]
		public String Name
		{
			get
			{
				return this.m_sName;
			}
			set
			{
				this.m_sName = value;
			}
		}

		/// <summary>
		/// Each entry is written as its own Version element; since there is only a getter,
		/// XmlSerializer adds to the existing list on load instead of replacing it.
		/// </summary>
		[XmlElement("Version")]
		public List<LocalAssemblyVersion> Versions
		{
			get
			{
				return this.m_pVersions;
			}
		}
	}
}
