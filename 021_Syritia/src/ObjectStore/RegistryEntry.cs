namespace Syritia.ObjectStore
{
	using System;

	/// <summary>
	/// One catalog of the catalog registry.
	/// </summary>
	[Serializable]
	public class RegistryEntry
	{
		private readonly string name;
		private readonly Version version;
		private string filename;
		private bool loadOnNewSolution;
		private bool automaticUpdate;

		public RegistryEntry(string name, Version version, string filename, bool loadOnNewSolution, bool automaticUpdate)
		{
			this.name = name;
			this.version = version;
			this.filename = filename;
			this.loadOnNewSolution = loadOnNewSolution;
			this.automaticUpdate = automaticUpdate;
		}

		public string Name
		{
			get { return this.name; }
		}

		public Version Version
		{
			get { return this.version; }
		}

		public string Filename
		{
			get { return this.filename; }
			set { this.filename = value; }
		}

		/// <summary>Whether a new solution adds the catalog.</summary>
		public bool LoadOnNewSolution
		{
			get { return this.loadOnNewSolution; }
			set { this.loadOnNewSolution = value; }
		}

		/// <summary>Whether solutions are moved to a newer version of the catalog on open.</summary>
		public bool AutomaticUpdate
		{
			get { return this.automaticUpdate; }
			set { this.automaticUpdate = value; }
		}

		public override string ToString()
		{
			return this.name + " " + this.version;
		}
	}
}
