/*
 * Stores a shared library's resource type and name as XML attributes and maps the name to a path
 * inside a fixed resource subfolder, passed across application domains by reference.
 */
using System;

using System.Xml.Serialization;
using System.IO;

namespace Syritia.Solvador.Common.VersionHandling
{
	public class SharedLib : MarshalByRefObject
	{
		string resourceType = string.Empty;
		string name = string.Empty;
		
		public SharedLib()
		{
			resourceType = string.Empty;
			name = string.Empty;
		}

		/// <summary>
		/// A null lease never expires, so remote proxies to this object stay valid.
		/// </summary>
		public override object InitializeLifetimeService()
		{
		  return null;
		}

		[XmlAttribute]
		public string ResourceType
		{
			get
			{
				return resourceType;
			}
			set
			{
				resourceType = value;
			}
		}
		
		[XmlAttribute]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		[XmlIgnore]
		public static string SubFolderInResource
		{
			get
			{
				return "@@SLF";
			}
		}
		
		[XmlIgnore]
		public string NameInResource
		{
			get
			{
				// Only the file name part is kept, so Name "libs/a.dll" yields "@@SLF/a.dll" with
				// the platform's separator.
				return Path.Combine
				(
					SubFolderInResource, 
					Path.GetFileName(name)
				);
			}	
		}
	}
}
