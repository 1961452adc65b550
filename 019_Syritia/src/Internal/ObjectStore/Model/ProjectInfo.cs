/*
 * Serializable holder for a project's name, version and connection string, with plain accessors
 * and no validation.
 */
namespace Syritia.Internal.ObjectStore.Model
{
	using System;

	[Serializable]
	public class ProjectInfo
	{
		private string name;
		private Version version;
		private string connectionString;
		
		public string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		public Version Version
		{
			get { return version; }
			set { version = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}
	}
}
