using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.Archive;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Responsible for maintaining solutions of the current SyritiaObjectStore application.
	/// </summary>
	public sealed class Solution : ISolution, ISolutionInfoService, IDisposable
	{
		/// <summary>
		/// Raised if verification of catalog versions has failed.
		/// </summary>
		public event System.EventHandler<CatalogVersionConflictEventArgs> CatalogVersionConflict;

		/// <summary>
		/// Raised if verification of module versions has failed.
		/// </summary>
		public event System.EventHandler<ModuleVersionConflictEventArgs> ModuleVersionConflict;

		/// <summary>
		/// Raised if version of a Solution differs from the current SyritiaObjectStore application version.
		/// </summary>
		public event System.EventHandler<SolutionVersionConflictEventArgs> SolutionVersionConflict;

		/// <summary>
		/// Raised when a catalog could not be loaded.
		/// </summary>
		public event System.EventHandler<MissingCatalogEventArgs> MissingCatalog;

		/// <summary>
		/// Raised when a lexicon could not be added to the solution.
		/// </summary>
		public event System.EventHandler<MissingLexiconEventArgs> MissingLexicon;

		/// <summary>
		/// Raised just before the solution is closed.
		/// </summary>
		public event System.EventHandler<SolutionCancelEventArgs> SolutionClosing;

		/// <summary>
		/// Raised when a solution closed.
		/// </summary>
		public event System.EventHandler<System.EventArgs> SolutionClosed;

		/// <summary>
		/// Raised just before a solution is opened.
		/// </summary>
		public event System.EventHandler<SolutionCancelEventArgs> SolutionOpening;

		/// <summary>
		/// Raised when a solution is opened.
		/// </summary>
		public event System.EventHandler<System.EventArgs> SolutionOpened;

		/// <summary>
		/// Raised just before a solution is created.
		/// </summary>
		public event System.EventHandler<SolutionCancelEventArgs> SolutionCreating;

		/// <summary>
		/// Raised when a solution is created.
		/// </summary>
		public event System.EventHandler<SolutionEventArgs> SolutionCreated;

		/// <summary>
		/// Raised just before the solution is saved.
		/// </summary>
		public event System.EventHandler<SolutionCancelEventArgs> SolutionSaving;

		/// <summary>
		/// Raised when the solution is saved.
		/// </summary>
		public event System.EventHandler<System.EventArgs> SolutionSaved;

		/// <summary>
		/// Raised just before solution is deployed.
		/// </summary>
		public event System.EventHandler<SolutionCancelEventArgs> SolutionDeploying;

		/// <summary>
		/// Raised when a solution is deployed.
		/// </summary>
		public event System.EventHandler<SolutionEventArgs> SolutionDeployed;

		/// <summary>
		/// Raised if application state of a Solution changed.
		/// </summary>
		/// <remarks>
		/// Application state is changed by SyritiaObjectStore while reading and writing of solution informations and other object library's informations.
		/// </remarks>
		public event System.EventHandler<System.EventArgs> SolutionStateChanged;

		/// <summary>
		/// Raised when a catalog is removed from a project or a solution.
		/// </summary>
		public event System.EventHandler<CatalogEventArgs> CatalogRemoved;

		/// <summary>
		/// Raised when a new catalog is added to a project or a solution.
		/// </summary>
		public event System.EventHandler<CatalogEventArgs> CatalogAdded;

		/// <summary>
		/// Raised when a project is removed from a solution.
		/// </summary>
		public event System.EventHandler<ProjectEventArgs> ProjectRemoved;

		/// <summary>
		/// Raised when a project is added to at least one catalog of a solution.
		/// </summary>
		public event System.EventHandler<ProjectEventArgs> ProjectAdded;

		/// <summary>
		/// Raised when a lexicon is added to a Solution.
		/// </summary>
		public event System.EventHandler<LexiconEventArgs> LexiconAdded;

		/// <summary>
		/// Raised when a catalog is opened
		/// </summary>
		public event System.EventHandler<CatalogEventArgs> CatalogOpened;

		/// <summary>
		/// Raised when a lexicon is opened.
		/// </summary>
		public event System.EventHandler<LexiconEventArgs> LexiconOpened;

		/// <summary>
		/// Gets the current state of the solution.
		/// </summary>
		public SolutionStates State
		{
			get { return this.state; }
			internal set
			{
				// SolutionStateChanged is raised only on a real change; assigning the current
				// state raises nothing.
				if (this.state != value)
				{
					this.state = value;

					// raise SolutionStateChanged event of the Solution object
					Helper.RaiseEvent(this.SolutionStateChanged, this, System.EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the type of work that is currently being done in Syritia.
		/// </summary>
		public SolutionType SolutionType
		{
			get
			{
				if (this.IsOpen)
				{
					// The order matters: a project outranks a catalog, and any catalog mode other
					// than Standard counts as a clipboard. A closed solution is always None.
					if (this.WorkingProject != null)
						return SolutionType.Project;

					if (this.WorkingCatalog != null)
					{
						if (this.WorkingCatalog.Mode != CatalogMode.Standard)
							return SolutionType.Clipboard;

						return SolutionType.Catalog;
					}

					if (this.WorkingLexicon != null)
						return SolutionType.Lexicon;
				}

				return SolutionType.None;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the name of the solution have been specified by the client application.
		/// </summary>
		/// <value>
		/// <b>True</b> if the name of the solution have been specified by the user calling solution command like 
		/// <see cref="M:ObjectStore.Solution.New">Solution.New</see>, <see cref="M:ObjectStore.Solution.NewCatalog">Solution.NewCatalog</see> or
		/// <see cref="M:ObjectStore.Solution.NewLexicon">Solution.NewLexicon</see>.</value>
		public bool Unnamed
		{
			get { return this.unnamed; }
		}

		/// <summary>
		/// Gets object model of a project system.
		/// </summary>
		public ObjectStore ObjectStore
		{
			get { return this.objectStore; }
		}

		/// <summary>
		/// Gets the working <see cref="T:ObjectStore.Model.Catalog">catalog</see> of the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		public Catalog WorkingCatalog
		{
			get
			{
				// workingObject is one cache shared by WorkingCatalog, WorkingLexicon and
				// WorkingProject. Whichever getter fills it first decides, and the as-casts then
				// make the other two return null. A lookup that finds nothing leaves the cache
				// null, so the next call tries again.
				if (this.workingObject == null)
					this.workingObject = this.catalogManager[this.Name];

				return this.workingObject as Catalog;
			}
		}

		ICatalog ISolution.WorkingCatalog
		{
			get { return this.WorkingCatalog; }
		}

		/// <summary>
		/// Gets the working <see cref="T:ObjectStore.Model.Lexicon">lexicon</see> of the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		public Lexicon WorkingLexicon
		{
			get
			{
				if (this.workingObject == null)
					this.workingObject = this.lexiconManager[this.Name];

				return this.workingObject as Lexicon;
			}
		}

		ILexicon ISolution.WorkingLexicon
		{
			get { return this.WorkingLexicon; }
		}

		/// <summary>
		/// Gets the working <see cref="T:ObjectStore.Model.Project">project</see> of the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		public Project WorkingProject
		{
			get
			{
				// Falls back to the first project when none carries the solution's name.
				if (this.workingObject == null)
					this.workingObject = this.projectManager[this.Name] ?? this.projectManager.FirstOrDefault();
					
				return this.workingObject as Project; 
			}
		}

		IProject ISolution.WorkingProject
		{
			get { return this.WorkingProject; }
		}

		/// <summary>
		/// Gets the working <see cref="T:ObjectStore.Model.Project">project</see> or <see cref="T:ObjectStore.Model.Catalog">catalog</see> of the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		public AutomationRoot MainRoot
		{
			get
			{
				if (this.WorkingProject != null)
					return this.WorkingProject;

				return this.WorkingCatalog;
			}
		}

		/// <summary>
		/// Gets a <see cref="T:ObjectStore.Model.ProjectManager">project manager</see> that maintains a list of Projects.
		/// </summary>
		public ProjectManager Projects
		{
			get { return this.projectManager; }
		}

		/// <summary>
		/// Gets a <see cref="T:ObjectStore.Model.CatalogManager">catalog manager</see> that maintains a list of Catalogs.
		/// </summary>
		internal CatalogManager Catalogs
		{
			get { return this.catalogManager; }
		}

		/// <summary>
		/// Gets a <see cref="T:ObjectStore.Model.LexiconManager">lexicon manager</see> that maintains a list of Lexicons.
		/// </summary>
		internal LexiconManager Lexicons
		{
			get { return this.lexiconManager; }
		}

		/// <summary>
		/// Get <see cref="T:ObjectStore.Model.Project">projects</see> and <see cref="T:ObjectStore.Model.Catalog">catalogs</see> of a solution.
		/// </summary>
		internal IEnumerable<AutomationRoot> Roots
		{
			// Projects are yielded before catalogs, so a caller that stops at the first match sees
			// a project first.
			get
			{
				// first yield projects
				foreach (AutomationRoot project in this.projectManager)
				{
					yield return project;
				}

				// than yield catalogs
				foreach (AutomationRoot catalog in this.catalogManager)
				{
					yield return catalog;
				}
			}
		}

		/// <summary>
		/// Gets an ordered <see cref="T:System.Collections.Generic.IList`1">collection of <see cref="T:System.Globalization.CultureInfo">CultureInfo</see> objects</see> that represent the languages supported by the current syritia solution file.
		/// </summary>
		public IList<CultureInfo> Languages
		{
			get { return this.objectStore.ObjectManager.GlobalStringPool.Cultures; }
		}

		/// <summary>
		/// Gets a value indicating whether the project system (scm) is released.
		/// </summary>
		public bool Released
		{
			// MainRoot is null for lexicon solutions and for closed solutions, so this needs a
			// project or catalog as the working root.
			get { return this.MainRoot.Released; }
		}

		private string RootName
		{
			get
			{
				if (this.WorkingProject != null)
					return this.WorkingProject.Name;

				if (this.WorkingCatalog != null)
					return this.WorkingCatalog.Name;

				if (this.WorkingLexicon != null)
					return this.WorkingLexicon.Name;

				return null;
			}
		}

		/// <summary>
		/// The container stream of SyritiaSolution
		/// </summary>
		private IArchive archive;

		/// <summary>
		/// The file of the solution holds all versions and languages of the solution.
		/// </summary>
		private IArchiveFile solutionFile;

		/// <summary>
		/// Callback to SyritiaObjectStore
		/// </summary>
		private ObjectStore objectStore;

		/// <summary>
		/// List of Catalogs of the Solution
		/// </summary>
		private CatalogManager catalogManager;

		/// <summary>
		/// List of Projects of the Solution
		/// </summary>
		private ProjectManager projectManager;

		//List of Lexicons of the Solution
		private LexiconManager lexiconManager;

		/// <summary>
		/// List of not main Catalogs of the Solution
		/// </summary>
		private List<IArchive> externalArchives;

		/// <summary>
		/// Current state of the Solution
		/// </summary>
		private SolutionStates state = SolutionStates.Closed;

		private bool unnamed;

		/// <summary>
		/// The Solution state is new if the solution file is created on SyritiaObjectStore Save command.
		/// </summary>
		private bool isNew;

		/// <summary>
		/// The Solution state is saving if OnSaving event has been raised and not cancel event is called.
		/// </summary>
		private bool isSaving = false;

		/// <summary>
		/// Used to store the ContentType while saving.
		/// </summary>
		private string contentType;

		/// <summary>
		/// Set by InnerSaveAs and read by SaveAsCommand.Committed to decide whether the transaction
		/// history is cleared.
		/// </summary>
		private bool clearTransactions;

		/// <summary>
		/// Used to store the working project or catalog.
		/// </summary>
		private object workingObject;

		/// <summary>
		/// The version of the SyritiaObjectStore application when the current Solution object model saved the last time.
		/// </summary>
		private Version version;

		/// <summary>
		/// Static, so the list outlives the solution instance and DoCompact can run after close. It
		/// stores the archive type so compaction can create a fresh instance of the same kind for
		/// each data source.
		/// </summary>
		private static readonly Dictionary<string, Type> changedArchives = new Dictionary<string, Type>();

		/// <summary>
		/// Maintains a map of connection strings and data file names.
		/// </summary>
		private Dictionary<string, string> paths = new Dictionary<string, string>();

		/// <summary>
		/// Product names written as Application elements. The current product is added on create
		/// and before every save.
		/// </summary>
		private List<string> applications = new List<string>();

		/// <summary>
		/// Initializes an instance of a Solution object.
		/// </summary>
		/// <param name="objectStore"></param>
		internal Solution(ObjectStore objectStore)
		{
			this.objectStore = objectStore;

			this.catalogManager = new CatalogManager(this);
			this.projectManager = new ProjectManager(this);
			this.lexiconManager = new LexiconManager(this);

			this.externalArchives = new List<IArchive>();
		}

		/// <summary>
		/// Gets a value indicating whether the solution is read only.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				// Only the ReadOnly attribute of an existing solution file makes this true.
				return this.solutionFile != null &&
					   this.solutionFile.Exists &&
					   ((this.solutionFile.Attributes & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the solution is opened.
		/// </summary>
		public bool IsOpen
		{
			// Only Dirty and Saved count as open; Closed and Disposed do not.
			get { return this.state == SolutionStates.Dirty || this.state == SolutionStates.Saved; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the solution state is dirty.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		public bool IsDirty
		{
			get { return this.state == SolutionStates.Dirty; }
			set
			{
				// Setting a value requires an open solution. Setting false on a Saved solution
				// does nothing.
				if (this.state == SolutionStates.Closed || this.state == SolutionStates.Disposed)
					throw new InvalidOperationException("Solution is closed.");

				if (value)
				{
					this.State = SolutionStates.Dirty;
				}
				else
				{
					if (this.state == SolutionStates.Dirty)
					{
						// Setting IsDirty to false performs a full DoSave, which needs a current
						// transaction and clears isNew and unnamed. Both flags are restored
						// afterwards, so a solution that was created but never explicitly saved
						// still counts as new, and its archive is deleted again on close.
						bool isNewTemp = this.isNew;
						bool unnamedTemp = this.unnamed;

						// Needed to avoid the temporary creation of the project (NewCatalog or NewLexicon)
						// if there is no open transaction on project or catalog data
						this.DoSave();
						this.isNew = isNewTemp;
						this.unnamed = unnamedTemp;
					}
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether currently save operation is in progress.
		/// </summary>
		/// <remarks>
		/// Calling of Solution.Save method changes this property to true (conditionaly, depended also on IsDirty state and OnSaving raised)
		/// until SolutionSaved is raised.
		/// </remarks>
		/// <seealso cref="ObjectStore.Commands.Solution.SaveCommandSolution.Save">Solution.Save</seealso>
		public bool IsSaving
		{
			get	{ return this.isSaving; }
		}

		/// <summary>
		/// Gets the name of currently opened solution (without extension).
		/// </summary>
		public string Name
		{
			get
			{
				// The name comes from the solution file inside the archive. For example, "Line1"
				// plus the catalog extension gives "Line1". It is null while no solution file is
				// set.
				if (this.solutionFile != null)
					return Path.GetFileNameWithoutExtension(this.solutionFile.Name);

				return null;
			}
		}

		/// <summary>
		/// Gets or sets the display name of the working project or catalog.
		/// </summary>
		public string DisplayName
		{
			get
			{
				if (this.SolutionType == SolutionType.Project)
					return this.WorkingProject.DisplayName;

				if (this.SolutionType == SolutionType.Catalog || this.SolutionType == SolutionType.Clipboard)
					return this.WorkingCatalog.DisplayName;

				// Lexicon solutions return the lexicon name here, and the setter below ignores
				// them.
				if (this.SolutionType == SolutionType.Lexicon)
					return this.WorkingLexicon.Name;

				return null;
			}
			set
			{
				if (this.state == SolutionStates.Closed || this.state == SolutionStates.Disposed)
					throw new InvalidOperationException("Solution is closed.");

				if (this.SolutionType == SolutionType.Project)
					this.WorkingProject.DisplayName = value;

				else if (this.SolutionType == SolutionType.Catalog || this.SolutionType == SolutionType.Clipboard)
					this.WorkingCatalog.DisplayName = value;
			}
		}

		/// <summary>
		/// Gets or sets the description of the working project or catalog.
		/// </summary>
		public string Description
		{
			get
			{
				if (this.SolutionType == SolutionType.Project)
					return this.WorkingProject.Description;

				if (this.SolutionType == SolutionType.Catalog || this.SolutionType == SolutionType.Clipboard)
					return this.WorkingCatalog.Description;

				// A lexicon has no description here; its name is returned instead.
				if (this.SolutionType == SolutionType.Lexicon)
					return this.WorkingLexicon.Name;

				return null;
			}
			set
			{
				if (this.state == SolutionStates.Closed || this.state == SolutionStates.Disposed)
					throw new InvalidOperationException("Solution is closed.");

				if (this.SolutionType == SolutionType.Project)
					this.WorkingProject.Description = value;

				else if (this.SolutionType == SolutionType.Catalog || this.SolutionType == SolutionType.Clipboard)
					this.WorkingCatalog.Description = value;
			}
		}

		/// <summary>
		/// Gets the archiv object of this solution
		/// </summary>
		internal IArchive Archive
		{
			get{ return this.archive; }
		}

		/// <summary>
		/// Gets the connection string of the current solution object model.
		/// </summary>
		public string ConnectionString
		{
			// Valid only while an archive is attached. After closing, the archive field is null.
			get { return this.archive.DataSource; }
		}

		IDictionary<string, ICatalog> ISolution.Catalogs
		{
			get { return this.Catalogs.AsDictionary(); }
		}

		IDictionary<string, IProject> ISolution.Projects
		{
			get { return this.Projects.AsDictionary(); }
		}

		IDictionary<string, ILexicon> ISolution.Lexicons
		{
			get { return this.Lexicons.AsDictionary(); }
		}

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Project">project</see> in the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">A solution is already open.</exception>
		/// <exception cref="T:System.InvalidOperationException">Unable to create a new solution.</exception>
		public void New()
		{
			if (this.State != SolutionStates.Closed)
				throw new InvalidOperationException("Solution is not closed.");

			// An unset or missing default directory falls back to the user's documents folder.
			string docsDir = this.objectStore.Configuration.DefaultSolutionDirectory;
			if (string.IsNullOrEmpty(docsDir) || !Directory.Exists(docsDir))
			{
				docsDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			this.New(CreateSolutionName(docsDir, ModelResources.Solution, FileTypes.Project));
			// New(string) clears unnamed, so it is set afterwards to mark the generated name.
			this.unnamed = true;
		}

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Project">project</see> with a specified <b>connectionString</b> on the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="connectionString">Path to a solution file.</param>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">A solution is already open.</exception>
		/// <exception cref="T:System.InvalidOperationException">Unable to create a new solution.</exception>
		public void New(string connectionString)
		{
			if (connectionString == null)
				throw new ArgumentNullException("connectionString");
			if (this.State != SolutionStates.Closed)
				throw new InvalidOperationException("Solution is not closed.");

			// Relative paths are resolved against the application startup folder, not the current
			// directory. The extension check ignores case.
			connectionString = GetRootedPath(connectionString);
			string extension = Path.GetExtension(connectionString);
			if (string.Compare(extension, FileTypes.Project, StringComparison.OrdinalIgnoreCase) != 0 &&
				string.Compare(extension, FileTypes.Catalog, StringComparison.OrdinalIgnoreCase) != 0 &&
				string.Compare(extension, FileTypes.Lexicon, StringComparison.OrdinalIgnoreCase) != 0)
				throw new ArgumentException("Invalid extension.", "connectionString");
			if (File.Exists(connectionString))
				throw new ArgumentException("Solution already exists.", "connectionString");

			// Reset the current solution state to closed
			// This is necessary if the current solution is opened but not yet closed
			this.Reset();

			// Create a new archive
			this.archive = CreateArchive(connectionString);
			// Archive changes mark the solution dirty through Archive_StateChanged. The handler is
			// removed again in InnerClose.
			this.archive.StateChanged += new EventHandler(this.Archive_StateChanged);

			// Create the solution file in the archive.
			this.solutionFile = this.archive.CreateFile(Path.GetFileName(connectionString));

			// The state must already be open before InsertRegistryCatalogs runs. InnerAddCatalog
			// rejects a closed solution and needs a project or catalog as the working root.
			this.State = SolutionStates.Dirty;
			this.isNew = true;
			this.unnamed = false;

			// Create the data files
			string name = Path.GetFileNameWithoutExtension(connectionString);
			AutomationRoot workingRoot;
			if (extension == FileTypes.Project)
			{
				workingRoot = this.Projects.CreateProject(this.archive, name, name);
				// The true flag marks this as the main project of the solution.
				this.OnProjectAdded(workingRoot as Project, true);
				this.CreateClipboard();
				this.CreateProjectCatalog();
				// Registry catalogs flagged LoadOnNewSolution are added. A failing one is logged
				// and skipped.
				this.InsertRegistryCatalogs();
			}
			else if (extension == FileTypes.Catalog)
			{
				workingRoot = this.catalogManager.CreateCatalog(this.archive, name, name, CatalogMode.Standard);

				this.OnCatalogAdded(workingRoot as Catalog, true);
				this.CreateClipboard();
				this.InsertRegistryCatalogs();
			}
			else
			{
				this.State = SolutionStates.Closed;
				throw new NotSupportedException();
			}

			// Records the creating product for the Application elements of the solution file.
			this.applications.Add(Application.ProductName);

			// raise SolutionCreating event (potential cancel only)
			if (this.SolutionCreating != null)
			{
				SolutionCancelEventArgs e = new SolutionCancelEventArgs();
				Helper.RaiseEvent(this.SolutionCreating, this, e);
				if (e.Cancel)
				{
					// Cancelling creation closes without events. Because isNew is true, InnerClose
					// also deletes the archive that was just created.
					this.InnerClose(false);
					return;
				}
			}
			
			// Writes the freshly created archive through the IsDirty setter. isNew stays true, so
			// closing without a later Save, SaveAs or Release deletes the file again.
			this.IsDirty = false;

			// With addOnMissing true, a container culture not yet in the string pool is added
			// through AddLanguage. That sets the state back to Dirty after the save above.
			this.SetLanguage(true);

			// raise SolutionOpened event of the Solution object
			Helper.RaiseEvent(this.SolutionCreated, this, new SolutionEventArgs(workingRoot));
		}

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Catalog">catalog</see> in the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">A solution is already open.</exception>
		/// <exception cref="T:System.InvalidOperationException">Unable to create a new solution.</exception>
		public void NewCatalog()
		{
			if (this.State != SolutionStates.Closed)
				throw new InvalidOperationException("Solution is not closed.");

			string docsDir = this.objectStore.Configuration.DefaultCatalogDirectory;
			if (string.IsNullOrEmpty(docsDir) || !Directory.Exists(docsDir))
			{
				docsDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			string path = CreateSolutionName(docsDir, ModelResources.Catalog, FileTypes.Catalog);
			this.NewCatalog(path, CatalogMode.Standard);
			this.unnamed = true;
		}

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Catalog">catalog</see> with a specified <b>connectionString</b> on the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="connectionString">Path to a solution file.</param>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">A solution is already open.</exception>
		/// <exception cref="T:System.InvalidOperationException">Unable to create a new solution.</exception>
		public void NewCatalog(string connectionString)
		{
			this.NewCatalog(connectionString, CatalogMode.Standard);
		}

		/// <summary>
		/// Creates a new catalog in clipboard mode in the currently opened solution.
		/// </summary>
		/// <remarks>
		/// New catalog in clipboard mode will be added to a new solution. The solution will be stored in the file
		/// Catalog?.adecat, where [?] will be an automatically generated number.
		/// </remarks>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">A solution is already open.</exception>
		/// <exception cref="T:System.InvalidOperationException">Unable to create a new solution.</exception>
		public void NewClipboard()
		{
			if (this.State != SolutionStates.Closed)
				throw new InvalidOperationException("Solution is not closed.");

			string docsDir = this.objectStore.Configuration.DefaultCatalogDirectory;
			if (string.IsNullOrEmpty(docsDir) || !Directory.Exists(docsDir))
			{
				docsDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			string path = CreateSolutionName(docsDir, ModelResources.Catalog, FileTypes.Catalog);
			this.NewCatalog(path, CatalogMode.ClipBoard);
			this.unnamed = true;
		}

		/// <summary>
		/// Creates a new catalog in clipboard mode in the currently opened solution.
		/// </summary>
		/// <param name="connectionString">Path to a solution file.</param>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">A solution is already open.</exception>
		/// <exception cref="T:System.InvalidOperationException">Unable to create a new solution.</exception>
		public void NewClipboard(string connectionString)
		{
			this.NewCatalog(connectionString, CatalogMode.ClipBoard);
		}

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Catalog">catalog</see> with a specified <b>path</b> in the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="path">Path of the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.</param>
		/// <param name="mode">A <see cref="T:ObjectStore.Model.CatalogMode">value</see> specifying the catalog mode.</param>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">A solution is already open.</exception>
		/// <exception cref="T:System.InvalidOperationException">Unable to create a new solution.</exception>
		public void NewCatalog(string path, CatalogMode mode)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			if (this.State != SolutionStates.Closed)
				throw new InvalidOperationException("Solution is not closed.");
			if (string.Compare(Path.GetExtension(path), FileTypes.Catalog, StringComparison.OrdinalIgnoreCase) != 0)
				throw new ArgumentException("Invalid path.");
			path = GetRootedPath(path);

			if (File.Exists(path))
				throw new ArgumentException("Solution already exists.");

			// Reset the current solution state to closed
			// This is necessary if the current solution is opened but not yet closed
			this.Reset();

			this.archive = CreateArchive(path);
			this.archive.StateChanged += new EventHandler(this.Archive_StateChanged);

			// Create the solution file in the archive.
			this.solutionFile = this.archive.CreateFile(Path.GetFileName(path));

			string name = Path.GetFileNameWithoutExtension(path);
			Catalog workingRoot = this.catalogManager.CreateCatalog(this.archive, name, name, mode);
			this.OnCatalogAdded(workingRoot, true);

			// Set after the catalog exists and before InsertRegistryCatalogs, which needs an open
			// catalog solution.
			this.State = SolutionStates.Dirty;
			this.isNew = true;
			this.unnamed = false;

			this.CreateClipboard();

			this.InsertRegistryCatalogs();

			this.applications.Add(Application.ProductName);

			// raise SolutionCreating event (potential cancel only)
			if (this.SolutionCreating != null)
			{
				SolutionCancelEventArgs e = new SolutionCancelEventArgs();
				Helper.RaiseEvent(this.SolutionCreating, this, e);
				if (e.Cancel)
				{
					this.InnerClose(false);
					return;
				}
			}

			this.IsDirty = false;

			this.SetLanguage(true);

			// raise SolutionOpened event of the Solution object
			Helper.RaiseEvent(this.SolutionCreated, this, new SolutionEventArgs(workingRoot));
		}

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Lexicon">lexicn</see> in the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		public void NewLexicon()
		{
			if (this.State != SolutionStates.Closed)
				throw new InvalidOperationException("Solution is not closed.");

			string docsDir = this.objectStore.Configuration.DefaultCatalogDirectory;
			if (string.IsNullOrEmpty(docsDir) || !Directory.Exists(docsDir))
			{
				docsDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			}

			string path = CreateSolutionName(docsDir, ModelResources.Lexicon, FileTypes.Lexicon);
			this.NewLexicon(path);
			this.unnamed = true;
		}

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Lexicon">lexicon</see> with a specified <b>connectionString</b> on the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="connectionString">Path to a lexicon file.</param>
		public void NewLexicon(string connectionString)
		{
			if (connectionString == null)
				throw new ArgumentNullException("connectionString");
			if (this.State != SolutionStates.Closed)
				throw new InvalidOperationException("Solution is not closed.");

			if (string.Compare(Path.GetExtension(connectionString), FileTypes.Lexicon, StringComparison.OrdinalIgnoreCase) != 0)
				throw new ArgumentException("Invalid path.");
			connectionString = GetRootedPath(connectionString);

			if (File.Exists(connectionString))
				throw new ArgumentException("Solution already exists.");

			// Reset the current solution state to closed
			// This is necessary if the current solution is opened but not yet closed
			this.Reset();

			this.archive = CreateArchive(connectionString);
			this.archive.StateChanged += new EventHandler(this.Archive_StateChanged);

			// Create the solution file in the archive.
			this.solutionFile = this.archive.CreateFile(Path.GetFileName(connectionString));

			// Create the catalog file
			string name = Path.GetFileNameWithoutExtension(connectionString);
			// Lexicon solutions get no clipboard and no registry catalogs.
			Lexicon workingRoot = this.lexiconManager.CreateLexicon(this.archive, name);
			this.OnLexiconAdded(workingRoot);

			this.State = SolutionStates.Dirty;
			this.isNew = true;
			this.unnamed = false;

			this.applications.Add(Application.ProductName);

			// raise SolutionCreating event (potential cancel only)
			if (this.SolutionCreating != null)
			{
				SolutionCancelEventArgs e = new SolutionCancelEventArgs();
				Helper.RaiseEvent(this.SolutionCreating, this, e);
				if (e.Cancel)
				{
					this.InnerClose(false);
					return;
				}
			}

			this.IsDirty = false;

			this.SetLanguage(true);

			// raise SolutionOpened event of the Solution object
			Helper.RaiseEvent(this.SolutionCreated, this, new SolutionEventArgs(workingRoot));
		}

		ISolutionInfo ISolutionInfoService.GetMetadata()
		{
			return this.ReadMetaData();
		}

		ISolutionInfo ISolutionInfoService.GetMetadata(string solutionName)
		{
			return this.ReadMetaData(solutionName);
		}

		public ISolutionInfo ReadMetaData(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (!File.Exists(path) && !Directory.Exists(path))
				throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, ModelResources.SolutionFileNotFound, path), path);

			if (!FileTypes.IsValidFile(path))
				throw new ArgumentException("invalid extension");
			if (!Path.IsPathRooted(path))
				path = Path.GetFullPath(Path.Combine(Application.StartupPath, path));

			// The open solution is read through its own archive rather than opening the file a
			// second time. The path comparison ignores case.
			if (this.IsOpen && string.Compare(this.archive.DataSource, path, StringComparison.OrdinalIgnoreCase) == 0)
				return this.ReadMetaData();

			// Opened read-only just for the metadata, then closed again.
			IArchive arc = this.OpenArchive(path, FileAccess.Read);
			ISolutionInfo result = this.ReadSolutionInfo(arc);
			arc.Close();

			return result;
		}

		public ISolutionInfo ReadMetaData()
		{
			if (this.state == SolutionStates.Closed)
				throw new InvalidOperationException("Solution is closed.");

			return this.ReadSolutionInfo(this.archive);
		}

		public void WriteMetaData(ISolutionInfo metadata)
		{
			if (metadata == null)
				throw new ArgumentNullException("metadata");

			if (this.state == SolutionStates.Closed)
				throw new InvalidOperationException("Solution is closed.");

			// Written into the open archive. Marking the solution dirty lets the next save commit
			// it.
			WriteSolutionInfo(metadata, this.archive);
			this.IsDirty = true;
		}

		public void WriteMetaData(string path, ISolutionInfo metadata)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			if (!File.Exists(path) && !Directory.Exists(path))
				throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, ModelResources.SolutionFileNotFound, path), path);

			if (!FileTypes.IsValidFile(path))
				throw new ArgumentException("invalid extension");
			if (!Path.IsPathRooted(path))
				path = Path.GetFullPath(Path.Combine(Application.StartupPath, path));

			if (this.IsOpen && string.Compare(this.archive.DataSource, path, StringComparison.OrdinalIgnoreCase) == 0)
			{
				this.WriteMetaData(metadata);
				return;
			}

			// Another file is changed inside its own update, which is aborted if writing fails.
			IArchive arc = this.OpenArchive(path, FileAccess.ReadWrite);
			arc.BeginUpdate();
			try
			{
				WriteSolutionInfo(metadata, arc);
				arc.EndUpdate();
			}
			catch
			{
				arc.AbortUpdate();
				arc.Close();
				throw;
			}

			arc.Close();
		}

		/// <summary>
		/// Opens an existing <see cref="T:ObjectStore.Model.Solution">solution</see> with a specified path name.
		/// </summary>
		/// <param name="connectionString">Path to a solution file.</param>
		public void Open(string connectionString)
		{
			// Runs through a command so the open happens inside a transaction. The command's
			// Committed clears the transaction history.
			Solution.OpenCommand command = new Solution.OpenCommand(this.objectStore);
			command.FileName = connectionString;
			command.Execute();
		}

		/// <exception cref="T:System.ArgumentNullException"><b>path</b> is null.</exception>
		/// <exception cref="T:System.InvalidOperationException">A solution is already open.</exception>
		/// <exception cref="T:System.IO.FileNotFoundException">Specified file by <b>path</b> could not be found.</exception>
		/// <exception cref="T:System.ArgumentException">Specified file by <b>path</b> is not a valid solution file.</exception>
		private void InnerOpen(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			if (this.State != SolutionStates.Closed)
				throw new InvalidOperationException("Solution already opened.");
			// A solution in the directory format is a folder.
			if (!File.Exists(path) && !Directory.Exists(path))
				throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, ModelResources.SolutionFileNotFound, path), path);
			if (!FileTypes.IsValidFile(path))
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ModelResources.InvalidSolutionFile, path));

			// Reset the current solution state to closed
			// This is necessary if the current solution is opened but not yet closed
			this.Reset();

			// raise SolutionOpening event (potential Cancel only)
			if (this.SolutionOpening != null)
			{
				// Reset has already run, so a cancelled open leaves the solution closed.
				SolutionCancelEventArgs e = new SolutionCancelEventArgs();
				Helper.RaiseEvent(this.SolutionOpening, this, e);

				if (e.Cancel)
					return;
			}

			try
			{
				//Open the Compressed Archiv (File contains the data of the solution)
				string name = Path.GetFileName(path);
				string ext = Path.GetExtension(path);
				// A deployed file is imported into an archive beside it that has the matching
				// non-deployed extension. For example, "Plant" with the deployed project extension
				// becomes "Plant" with the project extension in the same folder. If that file
				// already exists, CreateArchive opens it and the import goes into it.
				if (ext == FileTypes.DeployedProject)
				{
					var deployedPath = path;
					path = Path.Combine(Path.GetDirectoryName(deployedPath), Path.GetFileNameWithoutExtension(deployedPath) + FileTypes.Project);
					this.archive = this.CreateArchive(path);
					this.archive.Import(deployedPath);
				}
				else if (ext == FileTypes.DeployedCatalog)
				{
					var deployedPath = path;
					path = Path.Combine(Path.GetDirectoryName(deployedPath), Path.GetFileNameWithoutExtension(deployedPath) + FileTypes.Catalog);
					this.archive = this.CreateArchive(path);
					this.archive.Import(deployedPath);
				}
				else if (ext == FileTypes.DeployedLexicon)
				{
					var deployedPath = path;
					path = Path.Combine(Path.GetDirectoryName(deployedPath), Path.GetFileNameWithoutExtension(deployedPath) + FileTypes.Lexicon);
					this.archive = this.CreateArchive(path);
					this.archive.Import(deployedPath);
				}
				else
				{
					this.archive = this.OpenArchive(path, FileAccess.ReadWrite);

				}
				this.archive.StateChanged += new EventHandler(this.Archive_StateChanged);
				// Keyed by the file name that was passed in and mapped to the path actually
				// opened. Reset cleared the map, so Add cannot meet a duplicate here.
				this.paths.Add(name, path);

				//Set solution file
				this.solutionFile = GetSolutionFile(this.archive);

				//Read solution file
				this.ReadFromFile();

				// ReadFromFile runs while the state is still Closed. The state becomes Saved only
				// after every lexicon, catalog and project has been loaded. SetLanguage(false)
				// never adds a language, so opening leaves the solution clean.
				this.State = SolutionStates.Saved;
				this.unnamed = false;
				this.isNew = false;
				this.SetLanguage(false);

				// raise SolutionOpened event of the Solution object
				Helper.RaiseEvent(this.SolutionOpened, this, System.EventArgs.Empty);
			}
			catch
			{
				// InnerClose only acts on an open solution, so the state is forced to Saved
				// whenever an archive exists. That releases the archive and any external archives
				// opened so far. The close raises no events, and isNew is false here, so no file
				// is deleted.
				this.State = this.archive != null ? SolutionStates.Saved : SolutionStates.Closed;
				this.InnerClose(false);
				throw;
			}
		}

		/// <summary>
		/// Called by a save command if solution is saving by user.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// This method is called by client application ***Solution class.
		/// </remarks>
		/// <exception cref="T:System.InvalidOperationException">Solution is closed or readonly.</exception>
		public bool OnSaving()
		{
			// Saving requires an open solution whose file is not read-only.
			if (!this.IsOpen || this.ReadOnly)
				throw new InvalidOperationException("Solution is closed or read only.");

			// set state to indicate that save operation is in progress
			this.isSaving = true;

			// isSaving is already true while SolutionSaving handlers run. A cancel resets it and
			// returns false.
			if (this.SolutionSaving != null)
			{
				SolutionCancelEventArgs e = new SolutionCancelEventArgs();
				Helper.RaiseEvent(this.SolutionSaving, this, e);

				// Ask for Cancel
				if (e.Cancel)
				{
					// reset saving state; because of canceling save operation
					this.isSaving = false;
				}

				return !e.Cancel;
			}

			return true;
		}

		/// <summary>
		/// Saves a solution.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">The solution is read only.</exception>
		public void Save()
		{
			// isSaving is reset below after a completed or cancelled save.
			if (this.OnSaving())
			{
				Solution.SaveCommand command = new Solution.SaveCommand(this.objectStore);
				command.Execute();
			}

			// reset on every save operation
			this.isSaving = false;
		}

		private void InnerSave()
		{
			//save solution
			this.DoSave();

			//Notify model listeners of changes
			Helper.RaiseEvent(this.SolutionSaved, this, System.EventArgs.Empty);

			// Every saved archive is remembered for compaction at termination. The key is the data
			// source, so each file is compacted once.
			if (!changedArchives.ContainsKey(this.archive.DataSource))
				changedArchives.Add(this.archive.DataSource, this.archive.GetType());
		}

		private void DoSave()
		{
			// Requires a current transaction; projects and catalogs are stored in its domain.
			Transaction transaction = this.objectStore.CurrentTransaction;
			if (transaction == null)
				throw new InvalidOperationException("No current transaction.");

			// The object data and the solution file are written inside one archive update, so a
			// failure anywhere aborts both.
			this.archive.BeginUpdate();
			try
			{
				//save projects, catalogs and lexicons
				ObjectManager objectManager = this.objectStore.ObjectManager;
				objectManager.StartSaving();

				var progress = ProgressService.Progress;

				try
				{
					int cnt = 0;
					var text = string.Format(CultureInfo.CurrentCulture, ModelResources.StatusSaving, this.DisplayName);
					// The progress total is the sum of all roots. For example, one project, three
					// catalogs and no lexicon give four steps.
					progress.Begin(text, this.projectManager.Count + this.catalogManager.Count + this.lexiconManager.Count);
					foreach (Project project in this.projectManager)
					{
						objectManager.Store(project, transaction.Domain);
						progress.Progress(++cnt);
					}
					foreach (Catalog catalog in this.catalogManager)
					{
						objectManager.Store(catalog, transaction.Domain);
						progress.Progress(++cnt);
					}
					foreach (var lexicon in this.lexiconManager)
					{
						// Lexicons are stored without a transaction domain.
						objectManager.Store(lexicon);
						progress.Progress(++cnt);
					}

					objectManager.CommitSaving();
				}
				catch
				{
					objectManager.AbortSaving();
					throw;
				}
				finally
				{
					Syritia.Internal.ObjectStore.Common.ProgressService.Progress.End();
				}

				// The working catalog's content type is taken over so WriteToFile can store it.
				if (this.WorkingCatalog != null)
				{
					this.contentType = this.WorkingCatalog.ContentType;
				}

				//save solution file
				if (!this.applications.Contains(Application.ProductName))
					this.applications.Add(Application.ProductName);
				// The current product is added to the Application list once before the solution
				// file is rewritten.
				this.WriteToFile();

				this.archive.EndUpdate();
			}
			catch
			{
				// On failure the state, isNew and unnamed stay as they were, and the exception is
				// rethrown after aborting.
				this.archive.AbortUpdate();
				throw;
			}

			// Only a completed save clears isNew and unnamed. From here on, closing no longer
			// deletes the archive.
			this.State = SolutionStates.Saved;
			this.unnamed = false;
			this.isNew = false;
		}

		/// <summary>
		/// Saves the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see> with a specified path.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">The solution is read only.</exception>
		public void SaveAs(string connectionString)
		{
			if (this.OnSaving())
			{
				Solution.SaveAsCommand command = new Solution.SaveAsCommand(this.objectStore);
				command.FileName = connectionString;
				command.Execute();
			}

			// reset on every save operation
			this.isSaving = false;
		}

		/// <exception cref="T:System.ArgumentNullException"><b>path</b> is null.</exception>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		private void InnerSaveAs(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			if (!this.IsOpen)
				throw new InvalidOperationException("Solution is closed.");

			// Reset on every call; only a rename below sets it.
			this.clearTransactions = false;
			// Saving to the current path (ignoring case) is a plain save.
			if (string.Compare(this.archive.DataSource, path, StringComparison.OrdinalIgnoreCase) != 0)
			{
				string solutionName = this.Name;
				AutomationRoot working = null;
				Lexicon workingLexicon = null;

				// The working root is looked up by the old name before the archive and names
				// change.
				if (this.SolutionType == SolutionType.Catalog || this.SolutionType == SolutionType.Clipboard)
					working = this.catalogManager[solutionName];
				else if (this.SolutionType == SolutionType.Project)
					working = this.projectManager[solutionName];
				else
					workingLexicon = this.lexiconManager[solutionName];


				string name = Path.GetFileNameWithoutExtension(path);
				// A new name must not collide with another project or catalog. Keeping the current
				// root name, in any letter case, is allowed.
				if (string.Compare(name, this.RootName, StringComparison.OrdinalIgnoreCase) != 0)
				{
					if (this.projectManager.Contains(name) || this.catalogManager.Contains(name))
						throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Syritia.Properties.Resources.ProjectOrCatalogNameAlreadyExists, name));
				}
				string oldPath = this.archive.DataSource;
				// The archive moves to the new path. The old path is kept for deleting a
				// never-saved original.
				this.archive.Reopen(path);

				// The solution file is renamed with the extension of the solution type. For
				// example, a project saved as "Cell2" becomes "Cell2" with the project extension.
				if (this.SolutionType == SolutionType.Catalog || this.SolutionType == SolutionType.Clipboard)
					this.solutionFile.Name = string.Concat(name, FileTypes.Catalog);
				else if (this.SolutionType == SolutionType.Project)
					this.solutionFile.Name = string.Concat(name, FileTypes.Project);
				else
					this.solutionFile.Name = string.Concat(name, FileTypes.Lexicon);

				// The working root and its container take the new name, so the solution file and
				// the root stay in step.
				if (working != null)
				{
					working.SetName(name);
					working.Container.Name = name;
				}
				else if (workingLexicon != null)
				{
					workingLexicon.Container.Name = name;
				}

				if (this.isNew)
				{
					// A never-saved solution leaves no file at its old path. A fresh instance of
					// the same archive type deletes it, and a failure is only traced.
					try
					{
						((IArchive)Activator.CreateInstance(this.archive.GetType())).Delete(oldPath);
					}
					catch (Exception ex)
					{
						Syritia.ObjectStore.Tracing.TraceError(ex, "Deleting old archive '{0}' failed.", oldPath);
					} 
				}

				// The transaction history is cleared on commit only when the name actually
				// changed; this comparison is case-sensitive.
				this.clearTransactions = solutionName != name;
			}

			// Forced dirty so the save writes everything under the new path.
			this.State = SolutionStates.Dirty;
			this.InnerSave();
		}

		/// <summary>
		/// Closes the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		public void Close()
		{
			// Runs InnerClose with events through a command, so a SolutionClosing handler can
			// cancel.
			Solution.CloseCommand command = new Solution.CloseCommand(this.objectStore);
			command.Execute();
		}

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Project">project</see> of the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="name">Name of the <see cref="T:ObjectStore.Model.Project">project</see> to create.</param>
		/// <exception cref="T:System.NotSupportedException">Creating a project is not supported.</exception>
		public IProject CreateProject(string name)
		{
			throw new NotSupportedException("Creating a project is not supported.");
		}

		/// <summary>
		/// Removes a current <see cref="T:ObjectStore.Model.Project">project</see> of the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="project">The <see cref="T:ObjectStore.Model.Project">project</see> to remove.</param>
		/// <exception cref="T:System.ArgumentNullException"><b>project</b> is null.</exception>
		/// <exception cref="T:System.ArgumentException">The <b>project</b> is the working <see cref="T:ObjectStore.Model.Project">project</see>.</exception>
		/// <exception cref="T:System.InvalidOperationException">Type of the currently opened solution is invalid.</exception>
		public void RemoveProject(IProject project)
		{
			if (project == null)
				throw new ArgumentNullException("project");

			// The working project cannot be removed.
			if (project == this.WorkingProject)
				throw new ArgumentException("The working project could not be removed.", "project");

			this.projectManager.Remove(project);

			// persist changes
			this.IsDirty = true;

			//raise ProjectRemoved event of the Solution
			Helper.RaiseEvent(this.ProjectRemoved, this, new ProjectEventArgs(project));
		}

		/// <summary>
		/// Adds a new <see cref="T:ObjectStore.Model.Catalog">catalog</see> to the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="fileName">Path of the catalog to add.</param>
		/// <exception cref="T:System.ArgumentNullException"><b>fileName</b> is null.</exception>
		/// <exception cref="T:System.ArgumentException"><b>fileName</b> is an invalid catalog file.</exception>
		/// <exception cref="T:System.InvalidOperationException">Type of the currently opened solution is invalid.</exception>
		public Catalog AddCatalog(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");

			// Relative paths are tried against the startup folder first, then against the default
			// catalog folder.
			fileName = this.GetCatalogRootedPath(fileName);

			// A catalog already loaded from the same file (full path, ignoring case) is returned
			// without events or a state change.
			foreach (Catalog catalog in this.Catalogs)
			{
				string catalogPath = GetRootedPath(catalog.Container.Archive.DataSource);
				if (string.Compare(fileName, catalogPath, StringComparison.OrdinalIgnoreCase) == 0)
					return catalog;
			}

			// Inside an active transaction the catalog is added directly. Otherwise a command
			// wraps the work and clears the transaction history on commit.
			if (this.objectStore.IsTransactionActive)
				return this.InnerAddCatalog(fileName);

			Solution.AddCatalogCommand command = new Solution.AddCatalogCommand(this.objectStore);
			command.FileName = fileName;
			command.Execute();

			return command.Catalog;
		}

		ICatalog ISolution.AddCatalog(string filename)
		{
			return this.AddCatalog(filename);
		}

		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">Type of the currently opened solution is invalid.</exception>
		/// <exception cref="T:System.ArgumentNullException"><b>path</b> is null.</exception>
		/// <exception cref="T:System.IO.FileNotFoundException"><b>path</b> is null.</exception>
		/// <exception cref="T:System.ArgumentException"><b>path</b> is not a valid catalog file, or it is a project file.</exception>
		private Catalog InnerAddCatalog(string fileName)
		{
			if (!this.IsOpen)
				throw new InvalidOperationException("Solution is closed.");
			if (this.SolutionType != SolutionType.Catalog && this.SolutionType != SolutionType.Clipboard && this.SolutionType != SolutionType.Project)
				throw new InvalidOperationException("Invalid solution type.");

			if (fileName == null)
				throw new ArgumentNullException("fileName");
			if (!File.Exists(fileName))
				throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogFileNotFound, fileName), fileName);
			if (!FileTypes.IsValidCatalogFile(fileName))
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ModelResources.InvalidSolutionFile, fileName));

			// The catalog name comes from the solution file inside the archive, not from the file
			// name.
			Catalog catalog;

			//Open the archive
			IArchive archive = this.OpenArchive(fileName, FileAccess.Read);

			//Get the name of the archive (equals name of solution)
			string name = GetSolutionName(archive);

			//name should be different only when adding a project dac file - which must be imported only
			if (this.projectManager.Contains(name))
			{
				// A project with that name blocks the add; the archive is closed before throwing.
				archive.Close();
				throw new GeneralSyritiaException(string.Format(Syritia.Properties.Resources.AddingCatalogFailedProjectWithThisNameAlreadyExists, name));
			}
			else if (!this.catalogManager.Contains(name))
			{
				// The archive stays open as an external archive until the catalog is removed or
				// the solution closes.
				if (!this.externalArchives.Contains(archive))
					this.externalArchives.Add(archive);

				catalog = this.catalogManager.OpenCatalog(archive, name, name);
				Helper.RaiseEvent(this.CatalogOpened, this, new CatalogEventArgs(catalog));

				this.State = SolutionStates.Dirty;
			}
			else
			{
				// A catalog with that name is already loaded, possibly from another file. The new
				// archive is closed and the loaded catalog is returned.
				archive.Close();
				catalog = this.catalogManager[name];
			}

			return catalog;
		}

		/// <summary>
		/// Adds a specified <see cref="T:ObjectStore.Model.Lexicon">lexicon</see> to the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="fileName">Path of the catalog to add.</param>
		public Lexicon AddLexicon(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");

			fileName = GetRootedPath(fileName);

			foreach (Lexicon lexicon in this.Lexicons)
			{
				string lexiconPath = GetRootedPath(lexicon.Container.Archive.DataSource);
				if (string.Compare(fileName, lexiconPath, StringComparison.OrdinalIgnoreCase) == 0)
					return lexicon;
			}

			if (this.objectStore.IsTransactionActive)
				return this.InnerAddLexicon(fileName);

			Solution.AddLexiconCommand command = new Solution.AddLexiconCommand(this.objectStore);
			command.FileName = fileName;
			command.Execute();
			return command.Lexicon;
		}

		ILexicon ISolution.AddLexicon(string filename)
		{
			return this.AddLexicon(filename);
		}

		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">Type of the currently opened solution is invalid.</exception>
		/// <exception cref="T:System.ArgumentNullException"><b>path</b> is null.</exception>
		/// <exception cref="T:System.IO.FileNotFoundException"><b>path</b> is null.</exception>
		/// <exception cref="T:System.ArgumentException"><b>path</b> is not a valid catalog file, or it is a project file.</exception>
		private Lexicon InnerAddLexicon(string fileName)
		{
			if (!this.IsOpen)
				throw new InvalidOperationException("Solution is closed.");
			if (this.SolutionType != SolutionType.Catalog && this.SolutionType != SolutionType.Clipboard && this.SolutionType != SolutionType.Project)
				throw new InvalidOperationException("Invalid solution type.");

			if (fileName == null)
				throw new ArgumentNullException("fileName");
			if (!File.Exists(fileName))
				throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogFileNotFound, fileName), fileName);
			if (!FileTypes.IsValidLexiconFile(fileName))
				throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ModelResources.InvalidSolutionFile, fileName));

			//Open the archive
			IArchive archive = this.OpenArchive(fileName, FileAccess.Read);
			// Lexicon names come from the file name, unlike catalog names.
			string name = Path.GetFileNameWithoutExtension(fileName);
			if (!this.externalArchives.Contains(archive))
				this.externalArchives.Add(archive);

			// Raises LexiconAdded, not LexiconOpened.
			Lexicon lexicon = this.lexiconManager.OpenLexicon(archive, name);
			Helper.RaiseEvent(this.LexiconAdded, this, new LexiconEventArgs(lexicon));

			this.State = SolutionStates.Dirty;
			return lexicon;
		}

		/// <summary>
		/// Creates a standard <see cref="T:ObjectStore.Model.Catalog">catalog</see> with a specified name in the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="name">Name of the catalog to create.</param>
		/// <returns>Created <see cref="T:ObjectStore.Model.Catalog">catalog</see> object.</returns>
		/// <exception cref="T:System.ArgumentNullException"><b>fileName</b> is null.</exception>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">Type of the currently opened solution is invalid.</exception>
		public Catalog CreateCatalog(string name, CatalogMode mode)
		{
			Solution.CreateCatalogCommand command = new Solution.CreateCatalogCommand(this.objectStore);
			command.Mode = mode;
			command.Name = name;
			command.Execute();

			return command.Catalog;
		}

		ICatalog ISolution.CreateCatalog(string name, CatalogMode mode)
		{
			return this.CreateCatalog(name, mode);
		}

		/// <exception cref="T:System.ArgumentNullException"><b>path</b> is null.</exception>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		/// <exception cref="T:System.InvalidOperationException">Type of the currently opened solution is invalid.</exception>
		/// <exception cref="T:System.IO.IOException">The solution already contains a catalog with the specified <b>name</b>.</exception>
		private Catalog InnerCreateCatalog(string name, CatalogMode mode)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (!this.IsOpen)
				throw new InvalidOperationException("Solution is closed.");
			if (this.SolutionType != SolutionType.Catalog && this.SolutionType != SolutionType.Clipboard && this.SolutionType != SolutionType.Project)
				throw new InvalidOperationException("Invalid solution type.");

			// Created in the solution's own archive.
			Catalog catalog = this.catalogManager.CreateCatalog(this.archive, name, name, mode);
			this.OnCatalogAdded(catalog);
			this.State = SolutionStates.Dirty;
			return catalog;
		}

		/// <summary>
		/// Removes the catalog of the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		/// <param name="catalog">The <see cref="T:ObjectStore.Model.Catalog">catalog</see> to remove.</param>
		public void RemoveCatalog(ICatalog catalog)
		{
			Solution.RemoveCatalogCommand command = new Solution.RemoveCatalogCommand(this.objectStore);
			command.Catalog = (Catalog)catalog;
			command.Execute();
		}

		/// <exception cref="T:System.ArgumentNullException">catalog is null.</exception>
		private void InnerRemoveCatalog(Catalog catalog)
		{
			if (catalog == null)
				throw new ArgumentNullException("catalog");

			IArchive archive = catalog.Container.Archive;
			// Captured before removal for the trace below.
			string catalogString = catalog.ToString();

			this.catalogManager.Remove(catalog);
			// The archive is closed only when IsArchiveInUse reports it unused.
			if (!this.objectStore.IsArchiveInUse(archive))
			{
				this.externalArchives.Remove(archive);
				archive.Close();
			}

			// Marks dirty only while open. Removal on a closed solution leaves the state alone.
			if (this.IsOpen)
				this.IsDirty = true;

			Tracing.TraceInformation("Catalog {0} removed from Solution {1}.", catalogString, this.ToString());
			Helper.RaiseEvent(this.CatalogRemoved, this, new CatalogEventArgs(catalog));
		}

		/// <summary>
		/// Deploys the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see> to a specified path.
		/// </summary>
		/// <param name="fileName">Path to deploy a solution at.</param>
		public void Deploy(string fileName)
		{
			Solution.DeployCommand command = new Solution.DeployCommand(this.objectStore);
			command.FileName = fileName;
			command.Execute();
		}

		/// <exception cref="T:System.ArgumentNullException"><b>fileName</b> is null.</exception>
		/// <exception cref="T:System.InvalidOperationException">If solution is closed or not saved.</exception>
		/// <exception cref="T:System.IO.IOException">If target file <b>fileName</b> already exists.</exception>
		private void InnerDeploy(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			// Deploy never overwrites an existing file.
			if (File.Exists(fileName))
				throw new IOException("Target file already exists.");
			// Only an open, saved solution can be deployed, so the exported file matches what is
			// on disk.
			if (!this.IsOpen || this.IsDirty)
				throw new InvalidOperationException("Solution closed or not saved.");

			// raise SolutionDeploying event (potential cancel only)
			if (this.SolutionDeploying != null)
			{
				// A cancel ends the deploy silently, without the SolutionDeployed event.
				SolutionCancelEventArgs e = new SolutionCancelEventArgs();
				Helper.RaiseEvent(this.SolutionDeploying, this, e);
				if (e.Cancel)
					return;
			}
				//Create deployed file
			archive.Export(fileName);

			Helper.RaiseEvent(this.SolutionDeployed, this, new SolutionEventArgs(this.MainRoot));

		}

		/// <summary>
		/// Determines whether the current <see cref="T:ObjectStore.Model.Solution">solution</see> contains a specified language.
		/// </summary>
		/// <param name="culture">The Culture to locate in the current solution file.</param>
		/// <returns><b>True</b> if the culture is contained in a globalization tables of the current <see cref="T:ObjectStore.Model.Solution">solution</see>.</returns>
		public bool Contains(CultureInfo culture)
		{
			return this.objectStore.ObjectManager.GlobalStringPool.Contains(culture);
		}

		/// <summary>
		/// Adds a language to a solution.
		/// </summary>
		/// <param name="culture">The culture, which have to be added to the current solution.</param>
		/// <exception cref="T:System.ArgumentNullException"><b>culture</b> is null.</exception>
		/// <exception cref="T:System.ArgumentException"><b>culture</b> already registered.</exception>
		/// <exception cref="T:System.InvalidOperationException">The solution is not opened.</exception>
		public void AddLanguage(CultureInfo culture)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");
			if (this.Contains(culture))
				throw new ArgumentException("Culture already registered.", "culture");
			if (!this.IsOpen)
				throw new InvalidOperationException("Solution is closed.");

			this.objectStore.ObjectManager.GlobalStringPool.LoadCulture(culture);
			this.State = SolutionStates.Dirty;
		}

		public CatalogLabel GetCatalogLabel(string fileName)
		{
			return this.LoadCatalogLabel(fileName);
		}

		public CatalogLabel LoadCatalogLabel(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");

			if (!File.Exists(fileName))
				throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogFileNotFound, fileName), fileName);

			if (string.Compare(Path.GetExtension(fileName), FileTypes.Catalog, StringComparison.OrdinalIgnoreCase) != 0)
				throw new ArgumentException("Not a Catalog file.");

			IArchive archive = this.OpenArchive(fileName, FileAccess.Read);

			try
			{
			using (Stream xmlStream = GetSolutionFile(archive).OpenRead())
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.Load(xmlStream);
				// A missing Version element gives version 0.0.
				XmlNode versionNode = xmlDocument.SelectSingleNode("/Solution/Version");
				Version version = (versionNode != null) ? new Version(versionNode.InnerText) : new Version();
				string contentType = string.Empty;
				XmlNode contentTypeNode = xmlDocument.SelectSingleNode("/Solution/ContentType");
				if (contentTypeNode != null)
				{
					contentType = contentTypeNode.InnerText;
				}

				string displayName = string.Empty;
				// The first DisplayName entry is the fallback. An entry whose culture equals
				// CurrentUICulture exactly wins and ends the search. For example, entries "en-US"
				// and "de-DE" give the German text under UI culture "de-DE" and the English text
				// under "fr-FR". A "de" entry does not match a "de-DE" UI culture.
				XmlNodeList displayNameNodeList = xmlDocument.SelectNodes("/Solution/DisplayName");
				int c = 0;
				if (displayNameNodeList != null)
				{
					foreach (XmlNode displayNameNode in displayNameNodeList)
					{
						if (c == 0)
						{
							displayName = displayNameNode.InnerText;
						}

						string cultureName = displayNameNode.Attributes["culture"].Value;
						try
						{
							// An unknown culture name is traced and that entry is not matched. It
							// can still be the fallback if it came first.
							CultureInfo cultureInfo = CultureInfo.GetCultureInfo(cultureName);
							if (cultureInfo.Equals(CultureInfo.CurrentUICulture))
							{
								displayName = displayNameNode.InnerText;
								break;
							}
						}
						catch (Exception e)
						{
							Tracing.TraceError(e, "Error initializing strings for culture with name: " + cultureName);
						}
						c++;
					}
				}

				string description = string.Empty;
				// Same selection rule as for display names.
				displayNameNodeList = xmlDocument.SelectNodes("/Solution/Description");
				if (displayNameNodeList != null)
				{
					c = 0;
					foreach (XmlNode displayNameNode in displayNameNodeList)
					{
						if (c == 0)
						{
							description = displayNameNode.InnerText;
						}

						string cultureName = displayNameNode.Attributes["culture"].Value;
						try
						{
							CultureInfo cultureInfo = CultureInfo.GetCultureInfo(cultureName);
							if (cultureInfo.Equals(CultureInfo.CurrentUICulture))
							{
								description = displayNameNode.InnerText;
								break;
							}
						}
						catch (Exception e)
						{
							Tracing.TraceError(e, "Error initializing strings for culture with name: " + cultureName);
						}
						c++;
					}
				}

				return new CatalogLabel(Path.GetFileNameWithoutExtension(fileName), version, displayName, description, contentType);
			}
			}
			finally
			{
				archive.Close();
			}
		}

		public void Release(string displayName, string description, string contentType, Version version)
		{
			if (!this.IsOpen)
				throw new InvalidOperationException("Solution is closed.");
			if (this.MainRoot.Released)
				throw new InvalidOperationException("Solution already released.");

			AutomationRoot root = this.MainRoot;
			// The version never goes backwards: a lower request is replaced by the root's current
			// version.
			if (version < root.Version) // disallow version to go backwards; common error since automation version numbers are hidden in syritia client applications
				version = root.Version;
			if (version.Revision >= 0) // force reset of revision number
				version = new Version(version.Major, version.Minor, version.Build + 1);

			// set released version number
			root.Version = version;
			root.DisplayName = displayName;
			root.Description = description;
			root.Version = version;

			// modify GUI for destinations catalog
			Catalog catalog = this.WorkingCatalog;
			if (catalog != null)
			{
				catalog.ContentType = contentType;
				if (catalog.Mode == CatalogMode.Standard)
				{
					// Module types of a standard working catalog with major version 0 become 1.0.0
					// on release.
					foreach (ModuleType moduleType in catalog.CatalogAssembly.ModuleTypes)
					{
						// make released working module version a major one
						if (moduleType.Version.Major < 1)
							moduleType.Version = new Version(1, 0, 0);
					}
				}
			}

			// update versions of (changed) local catalogs
			foreach (Catalog cat in this.catalogManager)
			{
				// Only catalogs that IsLocalCatalog accepts are versioned here.
				if (this.IsLocalCatalog(cat))
				{
					// The first release sets 1.0.0. Later releases raise the build only when the
					// catalog changed, e.g. 1.4.2 becomes 1.4.3.
					if (cat.Version.Major < 1) // make major, for the first time
						cat.Version = new Version(1, 0, 0);
					else if (cat.IsChanged()) // increment build, if content has changed
					{
						Version v = cat.Version;
						cat.Version = new Version(v.Major, v.Minor, v.Build + 1);
					}
				}
			}

			// Saved directly, not through SaveCommand or OnSaving. It therefore needs a current
			// transaction and raises no SolutionSaving event.
			this.InnerSave();
		}

		/// <summary>
		/// Returns a string that represents the current Solution.
		/// </summary>
		/// <returns>A string that represents the current Solution.</returns>
		public override string ToString()
		{
			if (this.IsOpen)
				return string.Format(CultureInfo.InvariantCulture, "{0}, Archive={1}", this.Name, this.ConnectionString);

			return base.ToString();
		}

		/// <summary>
		/// Called at application termination
		/// </summary>
		/// <remarks>
		/// Opens a compacting thread that shrinks the archive sizes.
		/// </remarks>
		public void OnTerminating()
		{
			// A new thread is a foreground thread by default, so the process stays alive until all
			// changed archives have been compacted.
			Thread thread = new Thread(DoCompact);
			thread.Name = "Compact changed archives.";
			thread.Priority = ThreadPriority.Normal;
			thread.Start();
		}

		/// <summary>
		/// Compress all archives it have been written
		/// </summary>
		private static void DoCompact()
		{
			try
			{
				foreach (KeyValuePair<string, Type> pair in changedArchives)
				{
					// Each archive is compacted through a fresh instance of its recorded type. A
					// failure on one archive is ignored and the next one is tried.
					try
					{
						((IArchive)Activator.CreateInstance(pair.Value)).Compact(pair.Key);
					}
					catch (ThreadAbortException)
					{
						// An abort stops the loop, and ResetAbort keeps the ThreadAbortException
						// from being rethrown at the end of the catch.
						Thread.ResetAbort();
						break;
					}
					catch
					{
					}
				}
			}
			catch (ThreadAbortException)
			{
				Thread.ResetAbort();
			}
			catch
			{
			}
		}

		internal bool IsLocalCatalog(Catalog catalog)
		{

			// Reference comparison: a catalog is local only when its container uses this very
			// archive object.
			return this.archive == catalog.Container.Archive;
		}

		internal void Validate(ValidationReport report)
		{
			this.catalogManager.Validate(report);
			this.projectManager.Validate(report);
		}

		internal void OnCatalogVersionConflict(Catalog catalog, Version expectedVersion)
		{
			// Without subscribers, a conflict is only a warning and loading continues. A
			// subscriber that cancels turns it into a CatalogVersionException.
			if (this.CatalogVersionConflict != null)
			{
				CatalogVersionConflictEventArgs e = new CatalogVersionConflictEventArgs(catalog.Name, catalog.Version, expectedVersion);
				Helper.RaiseEvent(this.CatalogVersionConflict, this, e);
				if (e.Cancel)
					throw new CatalogVersionException(string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogVersionConflict, catalog.DisplayName, catalog.Version, expectedVersion));
			}
			else
			{
				ObjectStore.WriteWarning(ModelResources.CatalogVersionConflict, catalog.DisplayName, catalog.Version, expectedVersion);
			}
		}

		internal void OnModuleVersionConflict(AutomationModule module, Version version)
		{
			ModuleType moduleType = module.ModuleType;
			// Same rule as for catalog version conflicts, ending in ModuleVersionException on
			// cancel.
			if (this.ModuleVersionConflict != null)
			{
				ModuleVersionConflictEventArgs e = new ModuleVersionConflictEventArgs(module, version);
				Helper.RaiseEvent(this.ModuleVersionConflict, this, e);
				if (e.Cancel)
					throw new ModuleVersionException(string.Format(CultureInfo.CurrentCulture, ModelResources.ModuleVersionConflict, moduleType.SimpleName, moduleType.Version, version));
			}
			else
			{
				ObjectStore.WriteWarning(ModelResources.ModuleVersionConflict, moduleType.SimpleName, moduleType.Version, version);
			}
		}

		internal static void OnModuleNotFound(ObjectPath module, ObjectPath[] exemplars)
		{
			Tracing.TraceError("Module {0} not found.", module);
		}

		internal void OnProjectAdded(Project project, bool mainProject)
		{
			Helper.RaiseEvent(this.ProjectAdded, this, new ProjectEventArgs(project, mainProject));
		}

		internal void OnCatalogAdded(Catalog catalog)
		{
			Helper.RaiseEvent(this.CatalogAdded, this, new CatalogEventArgs(catalog));
		}

		internal void OnCatalogAdded(Catalog catalog, bool mainCatalog)
		{
			Helper.RaiseEvent(this.CatalogAdded, this, new CatalogEventArgs(catalog, mainCatalog));
		}

		internal void OnLexiconAdded(Lexicon lexicon)
		{
			Helper.RaiseEvent(this.LexiconAdded, this, new LexiconEventArgs(lexicon));
		}

		/// <summary>
		/// Opens a catalog from the current solution file.
		/// </summary>
		/// <param name="info"></param>
		/// <returns></returns>
		internal Catalog OpenCatalog(CatalogInfo info)
		{
			return this.OpenCatalog(info.ConnStr, info.Name, info.Version);
		}

		/// <summary>
		/// Gets the archive of the Solution 
		/// </summary>
		/// <param name="connStr">Either a file path or the file name of the datafile</param>
		/// <returns>IArchive object. If the archive is not loaded, null is returned</returns>
		internal IArchive GetArchive(string connStr)
		{
			// Archives are matched by file name only, ignoring folder and case; of two external
			// archives with the same file name, the first wins. The solution's own archive also
			// matches the name of its solution file.
			string name = Path.GetFileName(connStr);

			// is it this archive?
			if (string.Compare(Path.GetFileName(this.archive.DataSource), name, StringComparison.OrdinalIgnoreCase) == 0 ||
				string.Compare(this.solutionFile.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return this.archive;
			}
			else
			{
				foreach (IArchive arc in this.externalArchives)
				{
					if (string.Compare(Path.GetFileName(arc.DataSource), name, StringComparison.OrdinalIgnoreCase) == 0)
						return arc;
				}
			}

			return null;
		}

		private IArchive OpenArchive(string dataSource, FileAccess access)
		{

			// Probing starts with the zip signature check: zip files are tried as ZipArchive,
			// anything else as SqlCeArchive.
			IArchive test = !IsZipFile(dataSource) ? new SqlCeArchive() : new ZipArchive();
			if (TryOpenArchive(test, dataSource, access))
				return test;

			if (Directory.Exists(dataSource))
			{
				this.archive = new FlatArchive(dataSource);
				if (TryOpenArchive(this.archive, dataSource, access))
					return this.archive;
			}

			// Last probe. If it also fails, the file is reported as an invalid solution file
			// through InvalidDataException.
			test = new MdbArchive();
			if (TryOpenArchive(test, dataSource, access))
				return test;

			throw new InvalidDataException(string.Format(CultureInfo.CurrentCulture, ModelResources.InvalidSolutionFile, dataSource));
		}

		private bool TryOpenArchive(IArchive archive, string dataSource, FileAccess access)
		{
			// Backup settings are applied only for read-write opens. Read-only probes leave the
			// archive's backup settings untouched.
			if (access == FileAccess.ReadWrite)
			{
				IArchiveBackup backup = archive as IArchiveBackup;
				if (backup != null)
				{
					backup.BackupEnabled = this.objectStore.Configuration.BackupEnabled;
					backup.BackupDirectory = this.objectStore.Configuration.DefaultBackupDirectory;
				}
			}

			try
			{
				// The Recover handler is attached only for the duration of Open and detached on
				// both paths. Any exception from Open counts as "not this format" and yields
				// false.
				archive.Recover += new System.ComponentModel.CancelEventHandler(archive_Recover);
				archive.Open(dataSource, access);
				archive.Recover -= new System.ComponentModel.CancelEventHandler(archive_Recover);
				return true;
			}
			catch
			{
				archive.Recover -= new System.ComponentModel.CancelEventHandler(archive_Recover);
				return false;
			}
		}

		private IArchive CreateArchive(string dataSource)
		{
			IArchive test = null;
			try
			{
				// The configured archive type is optional. A null or unknown type name, or a type
				// that is not an IArchive, falls back to SqlCeArchive.
				test = (IArchive)Activator.CreateInstance(Type.GetType(this.ObjectStore.Configuration.ArchiveType));
			}
			catch
			{
				test = new SqlCeArchive();
			}

			IArchiveBackup backup = test as IArchiveBackup;
			if (backup != null)
			{
				backup.BackupEnabled = this.objectStore.Configuration.BackupEnabled;
				backup.BackupDirectory = this.objectStore.Configuration.DefaultBackupDirectory;
			}

			// An existing file is opened read-write and kept, not recreated. New, NewCatalog and
			// NewLexicon reject existing paths before they get here.
			if(File.Exists(dataSource))
			{
				test.Open(dataSource, FileAccess.ReadWrite);
			}
			else
			{
				test.Create(dataSource);
			}

			return test;
		}

		private static bool IsZipFile(string dataSource)
		{
			if (Directory.Exists(dataSource))
				return false;
			using(FileStream fileStream = File.Open(dataSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				byte[] buf = new byte[4];
				// Files shorter than four bytes cannot carry the signature and are treated as
				// non-zip. The file is opened with FileShare.ReadWrite so the probe works while
				// another handle holds it.
				if(fileStream.Read(buf, 0, 4) != 4)
					return false;

				// local file header signature of a zip file
				return BitConverter.ToInt32(buf, 0) == Zip.ZipConstants.LocalFileHeaderSignature;
			}
		}

		private static string CreateSolutionName(string defaultDir, string defaultName, string extension)
		{
			if (defaultDir == null)
				defaultDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// Numbers start at 1, and the first name with no existing file is used. For example,
			// with "Catalog1" and "Catalog2" present, the result is "Catalog3" plus the extension.
			int n = 1;
			string file;

			do
			{
				file = Path.Combine(defaultDir, defaultName + n.ToString() + extension);

				n++;

			} while (File.Exists(file));

			return file;
		}

		private static string GetSolutionName(IArchive archive)
		{
			return Path.GetFileNameWithoutExtension(GetSolutionFile(archive).Name);
		}

		private static IArchiveFile GetSolutionFile(IArchive archive)
		{
			IList<IArchiveFile> files = archive.Files;
			// A solution archive holds the solution file either alone or together with
			// "Solution.MetaData". With two files, the one not named "Solution.MetaData" is
			// returned. Any other count is rejected as an invalid solution file.
			if (files.Count == 1)
				return files[0];
			
			if (files.Count == 2)
			{
				if (files[0].Name != "Solution.MetaData")
					return files[0];

				return files[1];
			}
			
			throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, ModelResources.InvalidSolutionFile, archive.DataSource), "archive");
		}

		/// <summary>
		/// Opens a project and adds it to the this solution
		/// </summary>
		/// <param name="containerName"></param>
		/// <param name="projectName"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		private Project OpenProject(string containerName, string projectName, Version version)
		{
			return this.projectManager.OpenProject(this.archive, containerName, projectName, version);
		}

		/// <summary>
		/// Opens a catalog from the current solution file./
		/// </summary>
		/// <param name="connStr"></param>
		/// <param name="name"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		private Catalog OpenCatalog(string connStr, string name, Version version)
		{
			IArchive cataArc;
			Catalog catalog = null;

			// An empty connection string means the catalog lives in the solution's own archive.
			// WriteToFile writes a data source only for non-local catalogs.
			if (string.IsNullOrEmpty(connStr)) // own archive
			{
				cataArc = this.archive;
			}
			else
			{
				string fileName = Path.GetFileName(connStr);

				// determine archive
				cataArc = this.GetArchive(connStr);
				// Resolution order for an external catalog is: an archive already open with the
				// same file name, then the registry entry for name and version, then the path
				// remembered for that file name, and finally the path supplied by a MissingCatalog
				// handler.
				if (cataArc == null)
				{
					// search in registry
					RegistryEntry entry = this.objectStore.CatalogRegistry.GetEntry(name, version);
					// A registry entry replaces the stored path even when the stored file still
					// exists.
					if (entry != null)
						connStr = GetRootedPath(entry.Filename);

					if (!File.Exists(connStr))
					{
						if (this.paths.ContainsKey(fileName))
							connStr = this.paths[fileName];

						if (!File.Exists(connStr))
						{
							MissingCatalogEventArgs e = new MissingCatalogEventArgs(connStr, name, version);

							Helper.RaiseEvent(this.MissingCatalog, this, e);

							// Cancelling skips the catalog silently and returns null. An
							// alternative path that does not exist returns null with a warning.
							if (e.Cancel)
								return null;

							if (!File.Exists(e.AlternativeCatalogPath))
							{
								ObjectStore.WriteWarning(ModelResources.OpenCatalogFailed, name, string.Format(CultureInfo.CurrentCulture, ModelResources.CatalogFileNotFound, e.AlternativeCatalogPath));
								return null;
							}

							connStr = e.AlternativeCatalogPath;
						}
					}

					try
					{
						cataArc = this.OpenArchive(connStr, FileAccess.Read);

						string solutionName = GetSolutionName(cataArc);
						// The name stored inside the archive wins over the one listed in the
						// solution file; the mismatch is only traced.
						if (name != solutionName)
						{
							Tracing.TraceError("The requested catalog name is '{0}', existing name is '{1}'.", name, solutionName);
							name = solutionName;
						}

						this.externalArchives.Add(cataArc);
					}
					catch (InvalidDataException e)
					{
						// Only InvalidDataException, which OpenArchive throws when no archive type
						// fits, becomes a warning. Other failures propagate to the caller.
						ObjectStore.WriteWarning(ModelResources.OpenCatalogFailed, name, e.Message);
						return null;
					}
				}

				// Remembers where this file name was finally found, so later lookups for the same
				// file name reuse that path.
				this.paths[fileName] = connStr;
			}

			// get or open the catalog
			catalog = this.catalogManager[name];

			// A catalog already loaded under the resolved name is reused. A failed open is
			// reported as a warning and yields null.
			if (catalog == null)
			{
				try
				{
					catalog = this.catalogManager.OpenCatalog(cataArc, name, name, version);
					Helper.RaiseEvent(this.CatalogOpened, this, new CatalogEventArgs(catalog));
				}
				catch (Exception ex)
				{
					ObjectStore.WriteWarning(ModelResources.OpenCatalogFailed, name, cataArc.DataSource);
					Tracing.TraceError(ex.ToString());
				}
			}

			return catalog;
		}

		/// <summary>
		/// Opens a lexicon from the current solution file.
		/// </summary>
		/// <param name="connStr">Either a file path or the file name of the datafile</param>
		/// <param name="containerName"></param>
		/// <param name="version"></param>
		/// <returns></returns>
		private Lexicon OpenLexicon(string connStr, string containerName, Version version)
		{
			IArchive archive;
			Lexicon lexicon;
			if (string.IsNullOrEmpty(connStr)) // own archive
			{
				archive = this.archive;
			}
			else
			{
				string fileName = Path.GetFileName(connStr);
				// determine archive
				archive = this.GetArchive(connStr);
				// Same resolution order as for catalogs, and lexicons also use the catalog
				// registry. Unlike catalogs, a failure in OpenArchive is not caught here.
				if (archive == null)
				{
					// search in registry
					RegistryEntry entry = this.objectStore.CatalogRegistry.GetEntry(containerName, version);
					if (entry != null)
						connStr = GetRootedPath(entry.Filename);

					if (!File.Exists(connStr))
					{
						if (this.paths.ContainsKey(fileName))
							connStr = this.paths[fileName];

						if (!File.Exists(connStr))
						{
							MissingLexiconEventArgs e = new MissingLexiconEventArgs(connStr, version, containerName);

							Helper.RaiseEvent(this.MissingLexicon, this, e);

							// A cancel and a missing alternative path both end in a warning and a
							// null result.
							if (e.Cancel)
							{
								ObjectStore.WriteWarning(ModelResources.OpenLexiconFailed, connStr);
								return null;
							}

							if (!File.Exists(e.AlternativeLexiconPath))
							{
								ObjectStore.WriteWarning(ModelResources.OpenLexiconFailed, e.AlternativeLexiconPath);
								return null;
							}

							connStr = e.AlternativeLexiconPath;
						}
					}

					archive = this.OpenArchive(connStr, FileAccess.Read);
					this.externalArchives.Add(archive);
				}

				this.paths[fileName] = connStr;
			}

			// get or open the lexicon
			lexicon = this.lexiconManager[containerName];

			// LexiconOpened is raised only when the lexicon was not loaded yet.
			if (lexicon == null)
			{
				lexicon = this.lexiconManager.OpenLexicon(archive, containerName);
				Helper.RaiseEvent(this.LexiconOpened, this, new LexiconEventArgs(lexicon));
			}

			return lexicon;
		}

		private void InnerClose(bool raiseEvents)
		{
			// Only an open solution is closed; on a closed one this does nothing. Closing can be
			// cancelled only when events are raised.
			if (this.IsOpen)
			{
				// raise SolutionClosing event (potential Cancel only)
				if (raiseEvents && this.SolutionClosing != null)
				{
					SolutionCancelEventArgs e = new SolutionCancelEventArgs();
					Helper.RaiseEvent(this.SolutionClosing, this, e);

					if (e.Cancel)
						return;
				}

				// Captured before the archive is closed. It is needed to delete a solution that
				// was created but never saved.
				string pathBackup = this.archive.DataSource;

				this.objectStore.ObjectManager.GlobalStringPool.Clear();
				this.archive.StateChanged -= new EventHandler(this.Archive_StateChanged);

				this.Projects.Close();
				this.Catalogs.Close();

				this.archive.Close();
				foreach (IArchive arc in this.externalArchives)
					arc.Close();
				this.externalArchives.Clear();
				// The state turns Closed before OnSolutionClosed and SolutionClosed run. The
				// archive and solution file are still set then, so handlers can still read Name.
				this.State = SolutionStates.Closed;
				this.objectStore.OnSolutionClosed();

				this.paths.Clear();
				this.applications.Clear();

				// raise SolutionClosed event of the Solution object
				if (raiseEvents)
					Helper.RaiseEvent(this.SolutionClosed, this, System.EventArgs.Empty);

				// Deletes the archive of a solution whose isNew flag is still set, i.e. one never
				// saved through Save, SaveAs or Release. Failures are only traced.
				if (this.isNew && !string.IsNullOrEmpty(pathBackup))
				{
					try
					{
						this.archive.Delete(pathBackup);
					}
					catch (Exception ex)
					{
						Tracing.TraceError(ex, "Deleting archive {0} failed.", pathBackup);
					}
				}

				// Cleared last. Dropping the working object cache here lets the next solution
				// resolve its own working root.
				this.solutionFile = null;
				this.archive = null;
				this.workingObject = null;
			}
		}

		private void WriteToFile()
		{
			// Disposing the writer also closes the archive file stream.
			using (XmlTextWriter writer = new XmlTextWriter(this.solutionFile.OpenWrite(), Encoding.UTF8))
			{
				writer.Formatting = Formatting.Indented;

				//Write start of XML doc
				writer.WriteStartDocument();
				writer.WriteStartElement("Solution");

				// Always write current assembly version into solution file. This information in solution is important.
				Version aver;
				// The file always carries the running platform version when it can be determined.
				// Otherwise the version read at open is kept, and a brand-new solution gets
				// 1.0.0.0.
				if (Syritia.ObjectStore.AssemblyPlatformVersionAttribute.TryGetPlatformVersion(out aver))
					this.version = aver;
				else if (this.version == null)
					this.version = new Version(1, 0, 0, 0);

				writer.WriteStartElement("Version");
				writer.WriteString(this.version.ToString());
				writer.WriteEndElement();

				// ContentType is written only when set. Readers treat a missing element as empty
				// or leave their value unchanged.
				if (!string.IsNullOrEmpty(this.contentType))
				{
					writer.WriteStartElement("ContentType");
					writer.WriteString(this.contentType);
					writer.WriteEndElement();
				}

				//Write Languages
				writer.WriteStartElement("Languages");
				foreach (CultureInfo culture in this.Languages)
				{
					writer.WriteStartElement("Language");
					writer.WriteAttributeString("culture", culture.Name);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				//Write Applications
				foreach (string application in this.applications)
				{
					// Application elements sit directly under Solution, matching the
					// "/Solution/Application" path that ReadFromFile reads back.
					writer.WriteStartElement("Application");
					writer.WriteAttributeString("name", application);
					writer.WriteEndElement();
				}

				//Write Lexicons
				writer.WriteStartElement("Lexicons");
				foreach (Lexicon lexicon in this.lexiconManager)
				{
					writer.WriteStartElement("Lexicon");
					writer.WriteAttributeString("version", lexicon.Version.ToString());
					writer.WriteAttributeString("name", lexicon.Name);
					// Only lexicons from another archive carry their data source as text. Empty
					// text means the solution's own archive when read back.
					if (lexicon.Container.Archive != this.archive)
						writer.WriteString(lexicon.Container.Archive.DataSource);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				//Write Catalogs
				writer.WriteStartElement("Catalogs");
				// Catalogs used by any project or other catalog are left out; only catalogs
				// without users get a Catalog element.
				foreach (Catalog catalog in this.catalogManager)
				{
					//Write Catalog only if not a projectcatalog!!!
					if (this.projectManager.GetCatalogUsers(catalog).Count == 0 && this.catalogManager.GetCatalogUsers(catalog).Count == 0)
					{
						writer.WriteStartElement("Catalog");
						writer.WriteAttributeString("version", catalog.Version.ToString());
						writer.WriteAttributeString("name", catalog.Name);
						// Non-local catalogs store their data source. OpenCatalog uses this text
						// for the file-name lookup in GetArchive.
						if (!catalog.IsLocal)
							writer.WriteString(catalog.Container.Archive.DataSource);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();

				//Write Projects
				writer.WriteStartElement("Projects");
				foreach (Project project in this.projectManager)
				{
					writer.WriteStartElement("Project");
					writer.WriteAttributeString("version", project.Version.ToString());
					writer.WriteAttributeString("name", project.Name);
					// The dac attribute holds the container name passed to OpenProject.
					writer.WriteAttributeString("dac", project.Container.Name);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
		}

		private void ReadFromFile()
		{
			XmlDocument xmlDocument = new XmlDocument();
			using (Stream xmlStream = this.solutionFile.OpenRead())
			{
				xmlDocument.Load(xmlStream);

				//init solution part
				if (xmlDocument.SelectSingleNode("/Solution") == null)
					throw new InvalidDataException(string.Format(CultureInfo.CurrentCulture, ModelResources.InvalidSolutionFile, this.solutionFile.Name));

				// A Version element is required; a missing or malformed value throws.
				XmlNode versionNode = xmlDocument.SelectSingleNode("/Solution/Version");
				this.version = new Version(versionNode.InnerText);

				Version avm;
				// A mismatch with the running platform version raises SolutionVersionConflict. A
				// cancel aborts the open with SolutionVersionException; otherwise loading
				// continues and the next save stamps the running version.
				if (Syritia.ObjectStore.AssemblyPlatformVersionAttribute.TryGetPlatformVersion(out avm) && this.version != avm)
				{
					SolutionVersionConflictEventArgs e = new SolutionVersionConflictEventArgs(avm, this.version);
					Helper.RaiseEvent(this.SolutionVersionConflict, this, e);
					if (e.Cancel)
						throw new SolutionVersionException(Application.ProductName, avm, this.ConnectionString, this.version);
				}
				
				XmlNode node = xmlDocument.SelectSingleNode("/Solution/ContentType");
				if (node != null)
				{
					this.contentType = node.InnerText;
				}

				XmlNodeList nodes = xmlDocument.SelectNodes("/Solution/Application");
				if (nodes != null)
				{
					// Application names are appended to the list that Reset cleared. Every element
					// needs a name attribute.
					foreach (XmlNode appNode in nodes)
					{
						this.applications.Add(appNode.Attributes["name"].Value);
					}
				}

				nodes = xmlDocument.SelectNodes("/Solution/Languages/Language");
				if (nodes != null)
				{
					foreach (XmlNode languageNode in nodes)
					{
						string cultureName = languageNode.Attributes["culture"].Value;
						try
						{
							CultureInfo culture = CultureInfo.GetCultureInfo(cultureName);
							// An unknown culture name is traced and skipped; the remaining
							// languages still load.
							this.objectStore.ObjectManager.GlobalStringPool.LoadCulture(culture);
						}
						catch (Exception ex)
						{
							Tracing.TraceError(ex, "Error initializing strings for culture with name: " + cultureName);
						}
					}
				}

				//init lexicon part
				nodes = xmlDocument.SelectNodes("/Solution/Lexicons/Lexicon");
				// Lexicons are loaded first, then catalogs, then projects. An entry that cannot be
				// resolved yields null, and loading continues.
				if (nodes != null)
				{
					foreach (XmlNode lexiconNode in nodes)
					{
						Version version = new Version(lexiconNode.Attributes["version"].Value);
						string name = lexiconNode.Attributes["name"].Value;
						this.OpenLexicon(lexiconNode.InnerText, name, version);

					}
				}

				//init catalog part
				nodes = xmlDocument.SelectNodes("/Solution/Catalogs/Catalog");
				if (nodes != null)
				{
					foreach (XmlNode catalogNode in nodes)
					{
						Version version = new Version(catalogNode.Attributes["version"].Value);
						string name = catalogNode.Attributes["name"].Value;
						this.OpenCatalog(catalogNode.InnerText, name, version);

					}
				}

				//init projects part
				nodes = xmlDocument.SelectNodes("/Solution/Projects/Project");
				// Every Project element needs version, name and dac attributes.
				if (nodes != null)
				{
					foreach (XmlNode projectNode in nodes)
					{
						Version version = new Version(projectNode.Attributes["version"].Value);
						string name = projectNode.Attributes["name"].Value;
						string dac = projectNode.Attributes["dac"].Value;
						this.OpenProject(dac, name, version);

					}
				}
			}
		}

		private void InsertRegistryCatalogs()
		{
			foreach (RegistryEntry entry in this.objectStore.CatalogRegistry)
			{
				// Only entries flagged LoadOnNewSolution are added. A failing catalog is logged
				// and does not stop creation.
				if (entry.LoadOnNewSolution)
				{
					try
					{
						this.AddCatalog(entry.Filename);
					}
					catch (Exception ex)
					{
						Syritia.Internal.ObjectStore.Common.Logging.Error.Write(ex.Message);
					}
				}
			}
		}

		private void CreateProjectCatalog()
		{
			// Created only when the configuration asks for it; a null result adds nothing.
			if (this.objectStore.Configuration.UseProjectCatalog)
			{
				Catalog catalog = this.catalogManager.CreateProjectCatalog();
				if (catalog != null)
				{
					this.OnCatalogAdded(catalog);
				}
			}
		}

		private void CreateClipboard()
		{
			// A null result means no clipboard was created, and no event is raised.
			Catalog clipboard = this.catalogManager.CreateClipboard();
			if (clipboard != null)
			{
				this.OnCatalogAdded(clipboard);
			}
		}

		private void Reset()
		{
			//close the archive if open
			if (this.archive != null)
			{
				// Closes everything without events and without deleting a new archive, unlike
				// InnerClose.
				if (this.archive.IsOpen)
					this.archive.Close();
				this.archive = null;
			}

			this.solutionFile = null;
			this.catalogManager.Close();
			this.projectManager.Close();
			this.lexiconManager.Close();

			// Raises SolutionStateChanged if the previous state was not Closed.
			this.State = SolutionStates.Closed;
			this.unnamed = false;
			this.isNew = false;

			foreach (IArchive arc in this.externalArchives)
				arc.Close();
			this.externalArchives.Clear();

			this.version = null;
			this.contentType = null;

			this.paths.Clear();
			this.applications.Clear();
		}

		private static void archive_Recover(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Logs a warning only; recovery is not cancelled.
			Syritia.Internal.ObjectStore.Common.Logging.Warning.Write(Syritia.Properties.Resources.PreviousSolutionStateRestored);
		}

		private void SetLanguage(bool addOnMissing)
		{
			//changing default language
			if (this.WorkingProject != null)
			{
				// The working project's culture wins over a catalog's, which wins over a
				// lexicon's. The chosen culture becomes the default of the string pool.
				CultureInfo specCulture = this.WorkingProject.Container.Culture;

				// On create, a missing culture is added through AddLanguage, which marks the
				// solution dirty.
				if (addOnMissing)
				{
					if (!this.Contains(specCulture))
						this.AddLanguage(specCulture);
				}

				this.objectStore.ObjectManager.GlobalStringPool.DefaultCulture = specCulture;
				return;
			}
			
			if (this.WorkingCatalog != null)
			{
				CultureInfo specCulture = this.WorkingCatalog.Container.Culture;

				if (addOnMissing)
				{
					if (!this.Contains(specCulture))
						this.AddLanguage(specCulture);
				}

				this.objectStore.ObjectManager.GlobalStringPool.DefaultCulture = specCulture;
				return;
			}

			if (this.WorkingLexicon != null)
			{
				CultureInfo specCulture = this.WorkingLexicon.Container.Culture;

				if (addOnMissing)
				{
					if (!this.Contains(specCulture))
						this.AddLanguage(specCulture);
				}

				this.objectStore.ObjectManager.GlobalStringPool.DefaultCulture = specCulture;
			}
		}

		private string GetCatalogRootedPath(string path)
		{
			if (Path.IsPathRooted(path))
				return path;

			// The fallback keeps only the file name. For example, "lib\Motors" plus extension, if
			// not found under the startup folder, is looked up as "Motors" in the default catalog
			// folder.
			string filePath = Path.GetFullPath(Path.Combine(Application.StartupPath, path));
			if (!File.Exists(filePath))
				filePath = Path.GetFullPath(Path.Combine(this.objectStore.Configuration.DefaultCatalogDirectory, Path.GetFileName(path)));

			return filePath;
		}

		private static string GetRootedPath(string path)
		{
			// Relative paths are resolved against the application startup folder, not the current
			// directory.
			if (!Path.IsPathRooted(path))
				path = Path.GetFullPath(Path.Combine(Application.StartupPath, path));

			return path;
		}

		private ISolutionInfo ReadSolutionInfo(IArchive arc)
		{
			IArchiveFile file = arc.GetFile("Solution.MetaData");
			SolutionInfo metaData;
			
			// An archive without "Solution.MetaData" yields an empty SolutionInfo.
			if (file.Exists)
			{
				using (Stream metaDataStream = file.OpenRead())
				{
					XmlSerializer metaDataSerializer = new XmlSerializer(typeof(SolutionInfo));
					metaData = (SolutionInfo)metaDataSerializer.Deserialize(metaDataStream);
				}
			}
			else
			{
				metaData = new SolutionInfo();
			}

			// Solution always points to this instance, and SolutionName to the archive's data
			// source, even for a file read from another path.
			metaData.Solution = this;
			metaData.SolutionName = arc.DataSource;

			return metaData;
		}

		private static void WriteSolutionInfo(ISolutionInfo metaData, IArchive arc)
		{
			IArchiveFile file = arc.GetFile("Solution.MetaData");
			// The metadata file is created on first write. The serializer works on SolutionInfo,
			// so the metadata passed in must be a SolutionInfo.
			if (!file.Exists)
				file.Create();

			using (Stream metaDataStream = file.OpenWrite())
			{
				XmlSerializer metaDataSerializer = new XmlSerializer(typeof(SolutionInfo));
				metaDataSerializer.Serialize(metaDataStream, metaData);
			}
		}

		private void Archive_StateChanged(object sender, EventArgs e)
		{
			// Only archive changes made while the solution is open mark it dirty.
			if (this.archive.Changed && this.IsOpen)
				this.IsDirty = true;
		}

		/// <summary>
		/// Releases all resources held by this Solution object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		~Solution()
		{
			this.Dispose(false);
		}

		private void Dispose(bool disposing)
		{
			// The finalizer passes false and does nothing; the archive is released only through
			// Dispose.
			if (disposing)
			{
				if (this.State != SolutionStates.Disposed)
				{
					// Goes through CloseCommand, so closing events are raised and a handler can
					// cancel.
					this.Close();
					// After a completed close the archive field is null. It is disposed here only
					// when the close left it set.
					if (this.archive != null)
						this.archive.Dispose();
					this.State = SolutionStates.Disposed;
				}
			}
		}

		#region Nested type: AddCatalogCommand

		/// <summary>
		/// Adds a new <see cref="T:ObjectStore.Model.Catalog">catalog</see> to the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		private class AddCatalogCommand : HiddenCommand
		{
			private string fileName;

			private Catalog catalog;

			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return string.Format(CultureInfo.CurrentCulture, Syritia.Properties.Resources.AddCatalogCommandName, this.fileName); }
			}

			public override string CommandDescription
			{
				get { return Syritia.Properties.Resources.AddCatalogCommandDescription; }
			}

			public AddCatalogCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			public string FileName
			{
				get { return this.fileName; }
				set { this.fileName = value; }
			}

			[NoCommandArgument]
			public Catalog Catalog
			{
				get { return this.catalog; }
			}

			/// <summary>
			/// Executes the command.
			/// </summary>
			protected override void DoExecute()
			{
				Solution solution = this.ObjectStore.Solution;

				this.catalog = solution.InnerAddCatalog(this.fileName);
			}

			/// <summary>
			/// Casue a clear up of its transaction history.
			/// </summary>
			/// <param name="transaction"></param>
			/// <remarks>
			/// This event will be called only once in a transaction.
			/// </remarks>
			public override void Committed(ITransaction transaction)
			{
				// Clears the domain's transaction history once the command commits.
				if (transaction == null)
					throw new ArgumentNullException("transaction");

				transaction.Domain.ClearTransactions();
			}
		}

		#endregion

		#region Nested type: AddLexiconCommand

		/// <summary>
		/// Adds a specified <see cref="T:ObjectStore.Model.Lexicon">lexicon</see> to the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		private class AddLexiconCommand : HiddenCommand
		{
			private string fileName;

			private Lexicon lexicon;

			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return string.Format(CultureInfo.CurrentCulture, Syritia.Properties.Resources.AddLexiconCommandName, this.fileName); }
			}

			public override string CommandDescription
			{
				get { return Syritia.Properties.Resources.AddLexiconCommandDescription; }
			}

			public AddLexiconCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			/// <summary>
			/// Gets or sets the path of the lexicon to add.
			/// </summary>
			public string FileName
			{
				get { return this.fileName; }
				set { this.fileName = value; }
			}

			[NoCommandArgument]
			public Lexicon Lexicon
			{
				get { return this.lexicon; }
			}

			/// <summary>
			/// Executes the command.
			/// </summary>
			protected override void DoExecute()
			{
				Solution solution = this.ObjectStore.Solution;

				this.lexicon = solution.InnerAddLexicon(this.fileName);
			}

			/// <summary>
			/// Casue a clear up of its transaction history.
			/// </summary>
			/// <param name="transaction"></param>
			/// <remarks>
			/// This event will be called only once in a transaction.
			/// </remarks>
			public override void Committed(ITransaction transaction)
			{
				if (transaction == null)
					throw new ArgumentNullException("transaction");

				transaction.Domain.ClearTransactions();
			}
		}

		#endregion

		#region Nested type: CreateCatalogCommand

		/// <summary>
		/// Creates a new <see cref="T:ObjectStore.Model.Catalog">catalog</see> with a specified name in the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		private class CreateCatalogCommand : HiddenCommand
		{
			private string name;

			private Catalog catalog;

			private CatalogMode mode;

			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return string.Format(CultureInfo.CurrentCulture, Syritia.Properties.Resources.CreateCatalogCommandName, this.name); }
			}

			public override string CommandDescription
			{
				get { return Syritia.Properties.Resources.CreateCatalogCommandDescription; }
			}

			public CreateCatalogCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			/// <summary>
			/// Gets or sets the name of the catalog to create.
			/// </summary>
			public string Name
			{
				get { return this.name; }
				set { this.name = value; }
			}

			/// <summary>
			/// Gets or sets the mode of the catalog.
			/// </summary>
			public CatalogMode Mode
			{
				get { return this.mode; }
				set { this.mode = value; }
			}

			/// <summary>
			/// Gets the created <see cref="T:ObjectStore.Model.Catalog">catalog</see> object.
			/// </summary>
			[NoCommandArgument]
			public Catalog Catalog
			{
				get { return this.catalog; }
			}

			protected override void DoExecute()
			{
				Solution solution = this.ObjectStore.Solution;

				this.catalog = solution.InnerCreateCatalog(this.name, this.mode);
			}

			/// <summary>
			/// Casue a clear up of its transaction history.
			/// </summary>
			/// <param name="transaction"></param>
			/// <remarks>
			/// This event will be called only once in a transaction.
			/// </remarks>
			public override void Committed(ITransaction transaction)
			{
				if (transaction == null)
					throw new ArgumentNullException("transaction");

				transaction.Domain.ClearTransactions();
			}
		}

		#endregion

		#region Nested type: SaveCommand

		/// <summary>
		/// Saves the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see>.
		/// </summary>
		private class SaveCommand : HiddenCommand
		{
			public override string CommandName
			{
				get { return Syritia.Properties.Resources.SolutionSaveCommandName; }
			}

			public SaveCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			protected override void DoExecute()
			{
				Solution solution = this.ObjectStore.Solution;
				solution.InnerSave();
			}
		}

		#endregion

		#region Nested type: SaveAsCommand

		/// <summary>
		/// Saves the currently opened <see cref="T:ObjectStore.Model.Solution">solution</see> with a specified path.
		/// </summary>
		private class SaveAsCommand : HiddenCommand
		{
			private string fileName;

			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return string.Format(CultureInfo.CurrentCulture, Syritia.Properties.Resources.SolutionSaveAsCommandName, this.fileName); }
			}

			public SaveAsCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			/// <summary>
			/// Gets or sets the path to save a solution at.
			/// </summary>
			public string FileName
			{
				get { return this.fileName; }
				set { this.fileName = value; }
			}

			protected override void DoExecute()
			{
				Solution solution = this.ObjectStore.Solution;
				solution.InnerSaveAs(this.fileName);
			}

			public override void Committed(ITransaction transaction)
			{
				// Cleared only when SaveAs changed the solution name.
				if (this.ObjectStore.Solution.clearTransactions)
					this.ObjectStore.ClearTransactions();
			}
		}

		#endregion

		#region Nested type: RemoveCatalogCommand

		private class RemoveCatalogCommand : HiddenCommand
		{
			private Catalog catalog;

			public override string CommandName
			{
				get { return string.Format(CultureInfo.CurrentCulture, Syritia.Properties.Resources.RemoveCatalogCommandName, this.catalog); }
			}

			public RemoveCatalogCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			public Catalog Catalog
			{
				get { return this.catalog; }
				set { this.catalog = value; }
			}

			protected override void DoExecute()
			{
				Solution solution = this.ObjectStore.Solution;
				solution.InnerRemoveCatalog(this.catalog);
			}

			/// <summary>
			/// Casue a clear up of its transaction history.
			/// </summary>
			/// <param name="transaction"></param>
			/// <remarks>
			/// This event will be called only once in a transaction.
			/// </remarks>
			public override void Committed(ITransaction transaction)
			{
				if (transaction == null)
					throw new ArgumentNullException("transaction");

				transaction.Domain.ClearTransactions();
			}
		}

		#endregion

		#region Nested type: DeployCommand

		private class DeployCommand : HiddenCommand
		{
			private string fileName;

			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return string.Format(CultureInfo.CurrentCulture, Syritia.Properties.Resources.SolutionDeployCommandName, this.fileName); }
			}

			public DeployCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			public string FileName
			{
				get { return this.fileName; }
				set { this.fileName = value; }
			}

			protected override void DoExecute()
			{
				Solution solution = this.ObjectStore.Solution;
				solution.InnerDeploy(this.fileName);
			}
		}

		#endregion

		#region Nested type: CloseCommand

		private class CloseCommand : RecorderCommand
		{
			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return Syritia.Properties.Resources.SolutionCloseCommandName; }
			}

			public CloseCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			protected override void DoExecute()
			{
				// Closing through this command raises SolutionClosing and SolutionClosed.
				Solution solution = this.ObjectStore.Solution;
				solution.InnerClose(true);
			}
		}

		#endregion

		#region Nested type: OpenCommand

		private class OpenCommand : HiddenCommand
		{
			private string fileName;

			/// <summary>
			/// Gets the name of the command.
			/// </summary>
			public override string CommandName
			{
				get { return string.Format(CultureInfo.CurrentCulture, Syritia.Properties.Resources.SolutionOpenCommandName, this.fileName); }
			}

			public override string CommandDescription
			{
				get { return Syritia.Properties.Resources.SolutionOpenCommandDescription; }
			}

			public OpenCommand(ObjectStore objectStore) : base(objectStore)
			{
			}

			public string FileName
			{
				get { return this.fileName; }
				set { this.fileName = value; }
			}

			protected override void DoExecute()
			{
				Solution solution = this.ObjectStore.Solution;
				solution.InnerOpen(this.fileName);
			}

			public override void Committed(ITransaction transaction)
			{
				if (transaction == null)
					throw new ArgumentNullException("transaction");

				transaction.Domain.ClearTransactions();
			}
		}

		#endregion
	}
}
