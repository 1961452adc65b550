/*
 * Read-only catalog descriptor whose five values are fixed by the constructor; InProcess is
 * derived from the version.
 */
using System;

namespace Syritia.ObjectStore.Model
{
	[Serializable]
	public sealed class CatalogLabel
	{
		string name;
		Version version;
		string displayName;
		string description;
		string contentType;

		public bool InProcess
		{
			get { return (version != null && version.Revision > 0); }
		}

		public Version Version
		{
			get { return this.version; }
		}

		public string Name
		{
			get { return this.name; }
		}

		public string DisplayName
		{
			get { return this.displayName; }
		}

		public string Description
		{
			get { return this.description; }
		}

		public string ContentType
		{
			get { return this.contentType; }
		}

		public CatalogLabel(string name, Version version, string displayName, string description, string contentType)
		{
			this.name = name;
			this.version = version;
			this.displayName = displayName;
			this.description = description;
			this.contentType = contentType;
		}
	}
}
