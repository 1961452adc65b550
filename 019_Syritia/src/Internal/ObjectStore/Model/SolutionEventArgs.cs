namespace Syritia.Internal.ObjectStore.Model
{
	using System;
	using System.ComponentModel;

	/// <summary>Tells of a solution's working root.</summary>
	public class SolutionEventArgs : EventArgs
	{
		private readonly object workingItem;

		public SolutionEventArgs(AutomationRoot root)
		{
			this.workingItem = root;
		}

		public SolutionEventArgs(Lexicon lexicon)
		{
			this.workingItem = lexicon;
		}

		/// <summary>The working project or catalog; null for a lexicon.</summary>
		public AutomationRoot Root
		{
			get { return this.workingItem as AutomationRoot; }
		}

		/// <summary>The working root or lexicon of the solution.</summary>
		public object WorkingItem
		{
			get { return this.workingItem; }
		}
	}

	/// <summary>Lets a handler cancel a step of a solution.</summary>
	public class SolutionCancelEventArgs : CancelEventArgs
	{
	}

	/// <summary>Tells of a project added to or removed from a solution.</summary>
	public class ProjectEventArgs : EventArgs
	{
		private readonly Syritia.ObjectStore.Model.IProject project;
		private readonly bool mainProject;

		public ProjectEventArgs(Syritia.ObjectStore.Model.IProject project)
			: this(project, false)
		{
		}

		public ProjectEventArgs(Syritia.ObjectStore.Model.IProject project, bool mainProject)
		{
			this.project = project;
			this.mainProject = mainProject;
		}

		public Syritia.ObjectStore.Model.IProject Project
		{
			get { return this.project; }
		}

		public bool MainProject
		{
			get { return this.mainProject; }
		}
	}

	/// <summary>Tells of a catalog added to, opened in or removed from a solution.</summary>
	public class LexiconEventArgs : EventArgs
	{
		private readonly Lexicon lexicon;

		public LexiconEventArgs(Lexicon lexicon)
		{
			this.lexicon = lexicon;
		}

		public Lexicon Lexicon
		{
			get { return this.lexicon; }
		}
	}

	/// <summary>A catalog's version is not the one a solution expects; a handler may cancel the open.</summary>
	public class CatalogVersionConflictEventArgs : CancelEventArgs
	{
		public CatalogVersionConflictEventArgs(string catalogName, Version catalogVersion, Version expectedVersion)
		{
			this.CatalogName = catalogName;
			this.CatalogVersion = catalogVersion;
			this.ExpectedVersion = expectedVersion;
		}

		public string CatalogName { get; private set; }

		public Version CatalogVersion { get; private set; }

		public Version ExpectedVersion { get; private set; }
	}

	/// <summary>A module's type has another version than the module; a handler may cancel the open.</summary>
	public class ModuleVersionConflictEventArgs : CancelEventArgs
	{
		public ModuleVersionConflictEventArgs(AutomationModule module, Version version)
		{
			this.Module = module;
			this.Version = version;
		}

		public AutomationModule Module { get; private set; }

		public Version Version { get; private set; }
	}

	/// <summary>A catalog file a solution uses is missing; a handler may name another file or cancel.</summary>
	public class MissingCatalogEventArgs : CancelEventArgs
	{
		public MissingCatalogEventArgs(string catalogPath, string catalogName, Version version)
		{
			this.CatalogPath = catalogPath;
			this.CatalogName = catalogName;
			this.Version = version;
		}

		public string CatalogPath { get; private set; }

		public string CatalogName { get; private set; }

		public Version Version { get; private set; }

		public string AlternativeCatalogPath { get; set; }
	}

	/// <summary>A lexicon file a solution uses is missing; a handler may name another file or cancel.</summary>
	public class MissingLexiconEventArgs : CancelEventArgs
	{
		public MissingLexiconEventArgs(string lexiconPath, Version version, string lexiconName)
		{
			this.LexiconPath = lexiconPath;
			this.Version = version;
			this.LexiconName = lexiconName;
		}

		public string LexiconPath { get; private set; }

		public Version Version { get; private set; }

		public string LexiconName { get; private set; }

		public string AlternativeLexiconPath { get; set; }
	}
}
