using System;

using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary> Catalog information is stored in the different db tables. Version belongs to the version table,
	/// name to the catalog table and connection string to the repository table.</summary>
	[Serializable]
	internal class CatalogInfo
	{
		private string name;
		private Version version;
		private string connStr;

		public Version Version
		{
			get { return this.version; }
			set { this.version = value; }
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public string ConnStr
		{
			get { return this.connStr; }
			set { this.connStr = value; }
		}
	}
}
