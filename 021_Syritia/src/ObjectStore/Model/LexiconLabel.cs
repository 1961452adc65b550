/*
 * Read-only descriptor like the catalog label but without a content type; its four values are
 * fixed by the constructor.
 */
using System;

namespace Syritia.ObjectStore.Model
{
	[Serializable]
	public sealed class LexiconLabel
	{
		string name;
		Version version;
		string displayName;
		string description;

		public bool InProcess
		{
			get { return (version.Revision > 0); }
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

		public LexiconLabel(string name, Version version, string displayName, string description)
		{
			this.name = name;
			this.version = version;
			this.displayName = displayName;
			this.description = description;
		}
	}
}
