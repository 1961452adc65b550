using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;

using Syritia.Archive;
using Syritia.Components;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Internal.ObjectStore.Common.Collections;
using Syritia.Internal.ObjectStore.Data.ExternalData;
using Syritia.Internal.ObjectStore.Data.File;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Data
{
	/// <summary>
	/// Provides a base class for a file based object store and repository implementation.
	/// This abstract class defines the behavior for for an object store that is used in a <see cref="FileArchive"/>.
	/// </summary>
	abstract class FileEngine : Engine, IImagePool
	{
		#region Constants

		protected const string DAC_INFO = "DacInfo";
		protected const string INSTANCES = "0";
		protected const string TYPE_INFO_POOL = "TypeInfoPool";
		protected const string FIELD_NAME_POOL = "FieldNamePool";
		protected const string STRING_POOL = "StringPool";

		/// <summary>
		/// The name of the directory for opaque large objects.
		/// </summary>
		protected const string FILE_REPOSITORY = "FileRepository";

		/// <summary>
		/// The name of a directory for external large objects.
		/// </summary>
		protected const string FILE_ARCHIVE = "FileArchive";

		/// <summary>
		/// The name of the directory for images.
		/// </summary>
		protected const string IMAGE_POOL = "ImagePool";

		#endregion Constants

		#region Private Fields

		// The open archive.
		private IArchive archive;

		// The folder storing all files needed to make up an object store.
		private IArchiveFolder rootFolder;

		// The folder storing images.
		private IArchiveFolder imagePool;

		// The folder storing the file archive.
		private IArchive fileArchive;

		// If currently opened in read only manner.
		private bool readOnly;

		// A repository for images and other large unstructered data.
		private FileRepository fileRepository;

		// Dictionary containing culture specific engines.
		private CultureEngineDictionary cultureEngines = new CultureEngineDictionary();

		// The states used by an object store while in use.
		private enum EngineState
		{
			Closed,
			Idle,
			Reading,
			Writing
		}

		// The current state of this object.
		private EngineState state = EngineState.Closed;

		// Set while Open reads a store again after the update hook has accepted its older version,
		// so that the still older header does not start the update once more.
		private bool updating;

		// Remebers resolved and unresolved Types.
		private TypeBinder typeBinder = new TypeBinder();

		// Lookup table for recently used type informations.
		private TypeDictionary typePool;

		// Lookup table for recently used field names and their identifiers.
		private BidirDictionary<string, int> fieldNamePool = new BidirDictionary<string, int>();

		// Index for keeping track of containers and modules.
		private ContainerIndex containerIndex;

		// Generators for various identifiers.
		private IdGenerator objectIdGenerator = new IdGenerator();
		private IdGenerator stringIdGenerator = new IdGenerator();
		private IdGenerator repositoryIdGenerator = new IdGenerator();
		private IdGenerator imageIdGenerator = new IdGenerator();

		// Next unused type identifier.
		private int nextTypeInfoId = 1;

		// Next unused field name identifier.
		private int nextFieldNameId = 1;

		#endregion Private Fields

		#region Protected Methods

		/// <summary>
		/// Creates a culture engine appropriate for this type of object store.
		/// </summary>
		/// <returns>the culture engine.</returns>
		protected abstract CultureEngine CreateCultureEngine();

		/// <summary>
		/// Starts reading from the provided stream.
		/// </summary>
		/// <param name="stream">stream to read from.</param>
		protected abstract void StartReading(Stream stream);

		/// <summary>
		/// Ends reading from a stream.
		/// </summary>
		protected abstract void EndReading();

		/// <summary>
		/// Reads the file header.
		/// </summary>
		/// <param name="stream">the stream containing the file header.</param>
		/// <returns>the container header.</returns>
		protected abstract ContainerHeader ReadHeader(Stream stream);

		/// <summary>
		/// Reads the string pool.
		/// </summary>
		/// <param name="stream">the stream that contains the string pool.</param>
		/// <returns>the number of read strings.</returns>
		protected abstract int ReadStringPool(Stream stream);

		/// <summary>
		/// Reads the type info.
		/// </summary>
		/// <param name="stream">the stream containing the type info.</param>
		protected abstract void ReadTypeInfoPool(Stream stream);

		/// <summary>
		/// Reads the field name info.
		/// </summary>
		/// <param name="stream">the stream containing the field name info.</param>
		protected abstract void ReadFieldNamePool(Stream stream);

		/// <summary>
		/// Writes the initial file header.
		/// </summary>
		/// <param name="stream">the stream receiving the file header.</param>
		/// <param name="version">the version of the object store.</param>
		/// <param name="nextObjectId">the next free object identifier.</param>
		/// <param name="nextStringId">the next free string identifier.</param>
		/// <param name="nextRepositoryId">the next free repository identifier.</param>
		/// <param name="nextImageId">the next free image identifier.</param>
		/// <param name="culture">the object store's culture.</param>
		protected abstract void WriteHeader(Stream stream, Version version, int nextObjectId, int nextStringId, int nextRepositoryId, int nextImageId, CultureInfo culture);

		/// <summary>
		/// Writes the string pool of this file based dac.
		/// </summary>
		/// <param name="stream">the stream that receives the string pool.</param>
		protected abstract void WriteStringPool(Stream stream);

		/// <summary>
		/// Writes the type info of this file based dac.
		/// </summary>
		/// <param name="stream">the stream that receives the type info.</param>
		protected abstract void WriteTypeInfoPool(Stream stream);

		/// <summary>
		/// Writes the field name pool of this file based dac.
		/// </summary>
		/// <param name="stream">the stream that receives the field name pool.</param>
		protected abstract void WriteFieldNamePool(Stream stream);

		/// <summary>
		/// Writes the contents of a module.
		/// </summary>
		/// <param name="stream">the stream receiving the contents of the module.</param>
		/// <param name="module">the module to write.</param>
		protected abstract void WriteModule(Stream stream, IPersistentObject module);

		/// <summary>
		/// Writes the content of a root container.
		/// </summary>
		/// <param name="stream">the stream that receives the content of the module.</param>
		/// <param name="root">the root container to write.</param>
		protected abstract void WriteRoot(Stream stream, IPersistentObject root);

		/// <summary>
		/// Reads an object.
		/// </summary>
		/// <returns>a structure describing the object that has just been read.</returns>
		protected abstract ObjectInfo ReadObject();

		/// <summary>
		/// Gets a field reader.
		/// </summary>
		/// <returns>a field reader.</returns>
		protected abstract IFieldReader GetFieldReader(ObjectInfo oi);

		/// <summary>
		/// Skips the object's fields.
		/// </summary>
		protected abstract void SkipFields();

		#endregion Protected Methods

		#region IObjectStorePlugin Members

		/// <summary>
		/// Gets the archive of the object store.
		/// </summary>
		public override IArchive Archive
		{
			get { return archive; }
		}

		#endregion IObjectStorePlugin Members

		#region Protected Properties

		/// <summary>
		/// Gets the dictionary of culture engines.
		/// </summary>
		protected CultureEngineDictionary CultureEngines => cultureEngines;

		/// <summary>
		/// Gets the type info pool.
		/// </summary>
		protected ICollection TypePool
		{
			get { return typePool.Entries; }
		}

		/// <summary>
		/// Gets the field name pool.
		/// </summary>
		protected IDictionary<string, int> FieldNamePool
		{
			get { return fieldNamePool; }
		}

		#endregion Protected Properties

		/// <summary>
		/// Gets the image pool of the object store.
		/// </summary>
		public override IImagePool ImagePool
		{
			get { return this; }
		}

		#region Public Methods

		protected FileEngine()
		{
		}

		protected FileEngine(IBuilder builder)
			: base(builder)
		{
			containerIndex = new ContainerIndex();
			typePool = new TypeDictionary(TypeBinder);
		}

		#endregion Public Methods

		#region IDac Members

		/// <summary>
		/// Gets the repository for opaque large data objects.
		/// </summary>
		public override IFileRepository FileRepository
		{
			get { return fileRepository; }
		}

		/// <summary>
		/// Gets a subarchive containing files correlated to external persistent objects.
		/// </summary>
		public override IArchive FileArchive
		{
			get { return fileArchive; }
		}

		/// <summary>
		/// Gets a value indicating that data are changed.
		/// </summary>
		public override bool IsStoring
		{
			get { return state == EngineState.Writing; }
		}

		/// <summary>
		/// Starts an optimizing store procedure.
		/// </summary>
		public override void StartStoring()
		{
			// A store session can start only from Idle. This rejects a second session that would
			// overlap an active one, as well as a closed engine.
			if (state != EngineState.Idle)
				throw new InvalidOperationException(DataResources.InvalidState);

			// A read-only store never enters Writing.
			if (IsReadOnly)
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, DataResources.DacAlreadyOpen, Name));

			state = EngineState.Writing;

			// The index starts tracking changes before the culture engines start, and
			// CommitStoring and AbortStoring both end it in a matching way.
			containerIndex.Start();

			foreach (CultureEngine engine in CultureEngines.Values)
				engine.StartStoring();
		}

		/// <summary>
		/// Commits an active store procedure.
		/// </summary>
		public override void CommitStoring()
		{
			if (state != EngineState.Writing)
				throw new InvalidOperationException(DataResources.InvalidState);

			// The changed list is copied so that removed modules can be taken out of it before
			// anything is written.
			List<IPersistentObject> pendingModules = containerIndex.ChangedContainers.ToList();

			// Remove any modules.
			foreach (IPersistentObject obj in containerIndex.RemovedContainers)
			{
				// Remove the module.
				OnModuleEmpty(obj);

				// Remove the module, if any, from the pending list of modules.
				if (!obj.IsRoot)
					pendingModules.Remove(obj);
			}

			// Write any changed modules.
			foreach (IPersistentObject module in pendingModules)
			{
				// The root and every object with ParentId 0 are stored in the INSTANCES file.
				// Every other module is stored in a file named by its instance id in invariant
				// digits.
				if (module.IsRoot)
				{
					using (Stream stream = rootFolder.GetFile(INSTANCES).OpenWrite())
						WriteRoot(stream, module);
				}
				else if (module.HasChildren)
				{
					using (Stream stream = rootFolder.GetFile(module.InstanceId.ToString(CultureInfo.InvariantCulture)).OpenWrite())
						WriteModule(stream, module);
				}
				else
					OnModuleEmpty(module);
			}

			// The pools and the header are written after the modules, because writing the modules
			// can add type ids, field name ids and string ids that these files must record.
			WriteTypeInfoPool();
			WriteFieldNamePool();
			WriteStringPool();
			// The header is written last so that it holds the generator values as they stand after
			// everything else has allocated ids.
			WriteHeader();

			// The container index is committed only after all files are written. If a write
			// throws, the engine stays in Writing, and AbortStoring can still roll the index back.
			containerIndex.Commit();

			foreach (CultureEngine engine in CultureEngines.Values)
				engine.CommitStoring();

			state = EngineState.Idle;
		}

		/// <summary>
		/// Aborts the active storing session.
		/// </summary>
		public override void AbortStoring()
		{
			if (state != EngineState.Writing)
				throw new InvalidOperationException(DataResources.InvalidState);

			// The culture engines abort first and the container index second, which is the reverse
			// of the order used in StartStoring.
			foreach (CultureEngine engine in CultureEngines.Values)
				engine.AbortStoring();

			containerIndex.Abort();

			state = EngineState.Idle;
		}

		/// <summary>
        /// Gets the id generator used for persistent objects.
		/// </summary>
		public override IGenerator Generator
		{
			get { return objectIdGenerator; }
		}

		/// <summary>
		/// Gets a specific root by its name.
		/// </summary>
		/// <param name="name">the requested root name.</param>
		/// <returns>the root if found; otherwise <b>null</b>.</returns>
		public override IPersistentObject GetRoot(string name)
		{
			// Reading needs Idle because the concrete reader keeps one active stream between
			// StartReading and EndReading.
			if (state != EngineState.Idle)
				throw new InvalidOperationException(DataResources.InvalidState);

			IPersistentObject root = null;

			Stream stream = null;

			try
			{
				state = EngineState.Reading;

				stream = rootFolder.GetFile(INSTANCES).OpenRead();
				StartReading(stream);

				ObjectInfo info;

				// Objects are read one after another. Every object that is not selected must have
				// its fields skipped, so that the reader is left at the next object header.
				while ((info = ReadObject()) != null)
				{
					// Roots are the objects with ParentId 0. The first root whose name matches
					// ends the scan. Unknown names give null.
					if ((info.ParentId == 0) && (info.Name == name))
					{
						root = Builder.CreateRoot(GetType(info), info.InstanceId, info.Name, info.Index, info.Switches, this);
						root.ReadFields(GetFieldReader(info));
						break;
					}
					else
						SkipFields();
				}
			}
			finally
			{
				state = EngineState.Idle;
				EndReading();

				if (stream != null)
					stream.Close();
			}

			return root;
		}

		/// <summary>
		/// Gets all root containers.
		/// </summary>
		/// <returns>the root containers. The value may be null, if not found.</returns>
		public override IPersistentObject[] GetRoots()
		{
			if (state != EngineState.Idle)
				throw new InvalidOperationException(DataResources.InvalidState);

			// The array always has length 1. Only the first root found is loaded, and the slot
			// stays null when the file contains no root.
			var roots = new IPersistentObject[1];

			Stream stream = null;

			try
			{
				state = EngineState.Reading;

				stream = rootFolder.GetFile(INSTANCES).OpenRead();
				StartReading(stream);

				ObjectInfo info;

				while ((info = ReadObject()) != null)
				{
					if (info.ParentId == 0)
					{
						roots[0] = Builder.CreateRoot(GetType(info), info.InstanceId, info.Name, info.Index, info.Switches, this);
						roots[0].ReadFields(GetFieldReader(info));
						break;
					}
					else
						SkipFields();
				}
			}
			finally
			{
				state = EngineState.Idle;
				EndReading();

				if (stream != null)
					stream.Close();
			}

			return roots;
		}

		/// <summary>
		/// Load strings of specified languages.
		/// </summary>
		/// <param name="languages">a list of the languages to load.</param>
		public override void LoadStringPool(IList<CultureInfo> languages)
		{
			if (!IsOpen)
				throw new InvalidOperationException(DataResources.DacIsClosed);

			if (state != EngineState.Idle)
				throw new InvalidOperationException(DataResources.InvalidState);

			// Reading is set only around the default-culture string pool. The culture-specific
			// pools are loaded afterwards, once the state is Idle again.
			state = EngineState.Reading;

			try
			{
				ReadStringPool();
			}
			finally
			{
				state = EngineState.Idle;
			}

			if (languages != null)
			{
				foreach (CultureInfo language in languages)
				{
					// Null entries and the store's own culture are skipped. Culture stores that do
					// not exist are skipped too, because GetCultureDac would otherwise create
					// them.
					if (language == null)
						continue;

					if (!language.Equals(Culture))
					{
						if (ExistsCultureEngine(language))
						{
							ICultureDac d = GetCultureDac(language);
							d.LoadStringPool();
						}
					}
				}
			}
		}

		/// <summary>
		/// Loads a module or a group of persistent objects recursively.
		/// </summary>
		/// <param name="originator">the parent container of the receiving module, or the root whose parts are to be loaded.</param>
		/// <returns>the number of objects read.</returns>
		public override int Load(IPersistentObject originator)
		{
			if (originator == null)
				throw new ArgumentNullException("originator");

			if (!IsOpen)
				throw new InvalidOperationException(DataResources.DacIsClosed);

			// An originator with ParentId 0 loads the whole INSTANCES file. A part container loads
			// its own file. Anything else is rejected.
			if (originator.ParentId == 0)
				return LoadRoot(originator);
			else if (originator.IsPart)
				return LoadContainer(originator);
			else
				throw new ArgumentException("Invalid originator.");
		}

		/// <summary>
		/// Takes care of changes done to an object.
		/// </summary>
		/// <param name="obj">the modified object.</param>
		/// <returns>the number of objects affected by the modification.</returns>
		public override int Store(IPersistentObject obj)
		{
			// Changes are only recorded in the index, and files are written at CommitStoring.
			// Recording is refused while a read is in progress.
			if (state == EngineState.Reading)
				throw new InvalidOperationException(DataResources.InvalidState);

			containerIndex.Update(obj);
			return 1;
		}

		public override int Remove(IPersistentObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			if (state != EngineState.Writing)
				throw new InvalidOperationException(DataResources.InvalidState);

			// A part's file is deleted immediately, before the commit. AbortStoring only rolls
			// back the container index and does not restore the file.
			if (obj.IsPart)
				// Remove the file that makes up this child container.
				rootFolder.GetFile(obj.InstanceId.ToString(CultureInfo.InvariantCulture)).Remove();

			containerIndex.Remove(obj);
			return 1;
		}

		#endregion IDac Members


		/// <summary>
		/// Gets a value stating if an object store is open.
		/// </summary>
		public override bool IsOpen
		{
			get { return state != EngineState.Closed; }
		}

		/// <summary>
		/// Gets if the object store supports writing.
		/// </summary>
		public override bool IsReadOnly
		{
			get { return readOnly; }
		}

		/// <summary>
		/// Gets the name of an object store.
		/// </summary>
		/// <seealso cref="Open(IArchive, string)"/>
		public override string Name
		{
			get { return rootFolder.Name; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				else if (value.Length == 0)
					throw new ArgumentException("Invalid empty string.", "value");

				// Renaming the root folder moves the whole store. The image pool, the file archive
				// and the repository folder are fetched again afterwards so that they point into
				// the renamed folder.
				if (value != Name)
				{
					rootFolder.Name = value;

					imagePool = rootFolder.GetFolder(IMAGE_POOL);

					fileArchive = archive.CreateSubArchive(rootFolder.GetFolder(FILE_ARCHIVE));
					fileRepository.SetStorageFolder(rootFolder.GetFolder(FILE_REPOSITORY));

					// Update the names of the culture engines.
					foreach (CultureEngine engine in cultureEngines.Values)
						engine.Name = value + "." + engine.Culture.Name;
				}
			}
		}

		/// <summary>
		/// Loads an object store in a specified archive.
		/// </summary>
		/// <param name="archive">the archive that contains an object store.</param>
		/// <param name="name">the name of the object store.</param>
		public override void Open(IArchive archive, string name)
		{
			if (archive == null)
				throw new ArgumentNullException("archive");

			if (name == null)
				throw new ArgumentNullException("name");

			if (IsOpen)
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, DataResources.DacAlreadyOpen, name));

			this.archive = archive;

			// The culture engines, the type binder and the container index are cleared before the
			// folders are resolved, so nothing from an earlier open remains.
			cultureEngines.Clear();
			typeBinder.Clear();

			// Prepare index for modules.
			containerIndex.Clear();

			rootFolder = archive.GetFolder(name);

			imagePool = rootFolder.GetFolder(IMAGE_POOL);

			fileArchive = archive.CreateSubArchive(rootFolder.GetFolder(FILE_ARCHIVE));
			// The repository gets a new instance on every open. It draws its ids from the shared
			// repositoryIdGenerator, which the header read initializes later.
			fileRepository = new FileRepository(rootFolder.GetFolder(FILE_REPOSITORY), Path.GetTempPath(), repositoryIdGenerator);

			try
			{
				state = EngineState.Reading;

				// The header read initializes the culture and all four identifier generators, so
				// it must run before the type and field name pools and before anything allocates
				// identifiers.
				Version storedVersion = ReadHeader();

				// CheckVersion returns true only when the stored version is older. A newer stored
				// version throws, and an equal one falls through to the normal open.
				if (!updating && CheckVersion(storedVersion))
				{
					// Closed must be set before the recursive call, because Open throws when
					// IsOpen is true and any state other than Closed counts as open.
					state = EngineState.Closed;
					Update(storedVersion);
					// After the update hook accepts the older stored version, the state is reset
					// to Closed so that the recursive Open passes the IsOpen check and reads the
					// store again from the start, as it is if the hook left it unchanged.
					updating = true;
					try
					{
						Open(archive, name);
					}
					finally
					{
						updating = false;
					}
					return;
				}

				ReadTypeInfoPool();
				ReadFieldNamePool();

				state = EngineState.Idle;
			}
			catch
			{
				// Any failure while reading the header or the pools leaves the engine Closed, so a
				// later Open call is not rejected as already open.
				state = EngineState.Closed;

				throw;
			}

			// The read-only flag is taken only after a successful open, so a failed open leaves
			// the previous value in place.
			readOnly = archive.ReadOnly;

			// A culture engine is attached at open time only when the UI culture differs from the
			// store's own culture. The specific culture is tried first and then its neutral
			// culture, for example "de-CH" and then "de".
			CultureInfo currentCulture = CultureInfo.CurrentUICulture;

			if (!currentCulture.Equals(Culture))
			{
				// Try to find a culture engine for the current culture.
				CultureEngine engine = CreateCultureEngine();
				string engineName = name + "." + currentCulture.Name;

				if (engine.Exists(archive, engineName))
				{
					engine.Open(archive, engineName);
					AddCultureEngine(engine, currentCulture);
				}
				else
				{
					// Try to find a culture engine for the neutral culture.
					currentCulture = DataContainer.GetNeutralCulture(currentCulture);

					engineName = name + "." + currentCulture.Name;

					if (engine.Exists(archive, engineName))
					{
						engine.Open(archive, engineName);
						AddCultureEngine(engine, currentCulture);
					}
				}
			}
		}

		/// <summary>
		/// Clears the object store.
		/// </summary>
		public override void Clear()
		{
			if (state == EngineState.Closed)
				throw new InvalidOperationException(DataResources.DacIsClosed);

			if (IsReadOnly)
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, DataResources.DacIsReadOnly, Name));

			// The culture stores are cleared first. Then the in-memory pools, the id counters and
			// the root folder are reset. After that the initial files are written again from the
			// empty state.
			foreach (CultureEngine dac in CultureEngines.Values)
				dac.Clear();

			// Delete all objects from the object index.
			containerIndex.Clear();
			typePool.Clear();
			// Type ids and field name ids start at 1. Id 0 marks "no base type" in the type pool.
			nextTypeInfoId = 1;
			fieldNamePool.Clear();
			nextFieldNameId = 1;

			// Reset all counters.
			objectIdGenerator.Reset();
			stringIdGenerator.Reset();
			repositoryIdGenerator.Reset();
			imageIdGenerator.Reset();

			// Remove all files and recreate the initial structure of an object store.
			rootFolder.Remove();

			try
			{
				// Writing is set only so that the pool writers run in a storing state. The engine
				// returns to Idle whether or not the writes succeed.
				state = EngineState.Writing;

				WriteHeader();
				WriteTypeInfoPool();
				WriteFieldNamePool();
				WriteStringPool();

				state = EngineState.Idle;
			}
			catch
			{
				state = EngineState.Idle;
				throw;
			}
		}

		/// <summary>
		/// Creates a new object store in a specified folder.
		/// </summary>
		/// <param name="archive">the archive accepting the new object store.</param>
		/// <param name="name">the name of the object store to be created in the folder.</param>
		protected override void OnCreate(IArchive archive, string name)
		{
			this.archive = archive;

			try
			{
				// The folder creation and all the sub-folders are grouped in one archive update,
				// so a failure aborts the archive update as a whole.
				archive.BeginUpdate();

				rootFolder = archive.CreateFolder(name);

				cultureEngines.Clear();
				typeBinder.Clear();

				// Prepare index for modules.
				containerIndex.Clear();

				typePool.Clear();
				fieldNamePool.Clear();

				nextTypeInfoId = 1;
				nextFieldNameId = 1;

				readOnly = false;

				// A newly created store is open and writable at once, with no header read.
				state = EngineState.Idle;

				// Reset all counters.
				objectIdGenerator.Reset();
				stringIdGenerator.Reset();
				repositoryIdGenerator.Reset();
				imageIdGenerator.Reset();

				imagePool = rootFolder.CreateFolder(IMAGE_POOL);

				fileArchive = archive.CreateSubArchive(rootFolder.CreateFolder(FILE_ARCHIVE));
				fileRepository = new FileRepository(rootFolder.CreateFolder(FILE_REPOSITORY), Path.GetTempPath(), repositoryIdGenerator);

				archive.EndUpdate();
			}
			catch
			{
				archive.AbortUpdate();

				throw;
			}
		}

		/// <summary>
		/// Tests whether an object store is present in a specified archive.
		/// </summary>
		/// <param name="archive">the archive to check.</param>
		/// <param name="name">the name of the object store.</param>
		/// <returns>true if an object store was found; otherwise false.</returns>
		public override bool Exists(IArchive archive, string name)
		{
			if (archive == null)
				throw new ArgumentNullException("archive");

			if (name == null)
				throw new ArgumentNullException("name");

			if (IsOpen)
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, DataResources.DacAlreadyOpen, name));

			return archive.Exists && archive.GetFolder(name).Exists;
		}

		/// <summary>
		/// Closes an object store if open and flushes cached changes.
		/// </summary>
		public override void Close()
		{
			// Closing marks the engine Closed before the culture engines close. IsOpen is already
			// false while they shut down.
			Closing();

			foreach (CultureEngine engine in cultureEngines.Values)
				engine.Close();

			Closed();
		}

		/// <summary>
		/// Renames an object store.
		/// </summary>
		/// <param name="archive">the archive containing the object store to rename.</param>
		/// <param name="oldName">The old name of an object store.</param>
		/// <param name="newName">The new name of an object store.</param>
		/// <seealso cref="Open(IArchive,string)"/>
		/// <seealso cref="Name"/>
		/// <seealso cref="Delete(IArchive,string)"/>
		public override void Rename(IArchive archive, string oldName, string newName)
		{
			if (archive == null)
				throw new ArgumentNullException("archive");

			if (oldName == null)
				throw new ArgumentNullException("oldName");

			if (newName == null)
				throw new ArgumentNullException("newName");

			if (IsOpen)
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, DataResources.DacAlreadyOpen, Name));

			if (oldName == newName)
				return;

			// Only the root rename and the culture stores already renamed are undone on failure.
			// Each recorded new name is turned back into its old name by taking the culture suffix
			// after "<newName>.".
			bool rootRenamed = false;
			ArrayList renamedEngines = new ArrayList();
			IArchiveFolder folder = archive.GetFolder(oldName);

			try
			{
				folder.Name = newName;
				rootRenamed = true;

				// Find any culture engine and rename them.
				IArchiveFolder[] folders = archive.GetFolders(oldName + ".*");

				for (int i = 0; i < folders.Length; i++)
				{
					CultureEngine engine = CreateCultureEngine();

					string[] unformattedName = folders[i].Name.Split('.');
					string tempOldName = unformattedName[0] + "." + unformattedName[1];
					string tempNewName = newName + "." + unformattedName[1];

					engine.Rename(archive, tempOldName, tempNewName);
					renamedEngines.Add(tempNewName);
				}
			}
			catch
			{
				// Restore all changed names.
				if (rootRenamed)
				{
					folder.Name = oldName;

					foreach (string name in renamedEngines)
					{
						CultureEngine engine = CreateCultureEngine();
						string culture = name.Substring(newName.Length + 1);
						engine.Rename(archive, name, oldName + "." + culture);
					}
				}

				throw;
			}
		}

		/// <summary>
		/// Deletes an object store.
		/// </summary>
		/// <param name="archive">the archive containing the object store to delete.</param>
		/// <param name="name">the name of the object store to delete.</param>
		/// <seealso cref="Rename(IArchive,string,string)"/>
		public override void Delete(IArchive archive, string name)
		{
			if (archive == null)
				throw new ArgumentNullException("archive");

			if (name == null)
				throw new ArgumentNullException("name");

			throw new NotImplementedException();
		}

		/// <summary>
		/// Determines whether a culture engine is present for a culture specific object store.
		/// </summary>
		/// <param name="culture">The culture that identifies the culture specific object store.</param>
		/// <returns><b>true</b> if exists; otherwise <b>false</b>.</returns>
		public override bool ExistsCultureEngine(CultureInfo culture)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			// An engine that is already attached counts as existing. Otherwise a new throwaway
			// engine probes the archive for "<Name>.<culture>".
			if (cultureEngines.Contains(culture))
				return true;

			CultureEngine engine = CreateCultureEngine();

			return engine != null && engine.Exists(archive, Name + "." + culture.Name);
		}

		/// <summary>
		/// Gets a culture specific Dac.
		/// </summary>
		/// <param name="culture">the culture to get the Dac for.</param>
		/// <returns>the culture specific Dac.</returns>
		public override ICultureDac GetCultureDac(CultureInfo culture)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			// The store's own culture has no separate culture store, so callers must use the
			// default-culture members for it.
			if (culture.Equals(Culture))
				throw new ArgumentException("Is default culture.", "culture");

			if (cultureEngines.Contains(culture))
				return cultureEngines.GetCultureEngine(culture);

			CultureEngine engine = CreateCultureEngine();
			string engineName = Name + "." + culture.Name;

			// Asking for a culture that has no store creates one on disk.
			if (engine.Exists(archive, engineName))
				engine.Open(archive, engineName); // Open an existing culture specific object store.
			else
				engine.Create(archive, engineName, culture); // Create a new culture specific object store.

			AddCultureEngine(engine, culture);

			return engine;
		}

		#region IImagePool Members

		/// <summary>
		/// Gets the image identifiers contained in this image pool.
		/// </summary>
		public int[] Keys
		{
			get
			{
				// Image files are named "<id>.<name>", for example "12.logo.png". The key is the
				// part before the first '.'. A file name without a '.' would make Substring throw.
				IArchiveFile[] files = imagePool.GetFiles("*");
				List<int> keys = new List<int>();

				foreach (IArchiveFile file in files)
				{
					int pos = file.Name.IndexOf('.');

					keys.Add(int.Parse(file.Name.Substring(0, pos), CultureInfo.InvariantCulture));
				}

				return keys.ToArray();
			}
		}

		/// <summary>
		/// Adds a new image to the image pool.
		/// </summary>
		/// <param name="name">the name used for creating a unique filename of the image. If value represents an Icon, the filename must end with .ico.</param>
		/// <param name="value">the value representing an image. The value can either be an Image or an Icon.</param>
		/// <returns>the image identifier.</returns>
		public int AddImage(string name, object value)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			if (value == null)
				throw new ArgumentNullException("value");

			if (name.Length == 0)
				throw new ArgumentException("Empty name.", "name");

			var image = value as Bitmap;
			var metafile = value as Metafile;
			var icon = value as Icon;

			if (image == null && icon == null && metafile == null)
				throw new ArgumentException("Invalid image type.");

			// Icons are told apart from other images when read back by the ".ico" extension only,
			// so an icon must be stored under that extension.
			if (icon != null && string.Compare(Path.GetExtension(name), ".ico", StringComparison.OrdinalIgnoreCase) != 0)
				throw new ArgumentException("Invalid name of an icon.");

			int imageId = imageIdGenerator.CreateId();

			// The id goes into the file name, which keeps names unique even when the same name is
			// added twice.
			using (Stream wStream = imagePool.CreateFile(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", imageId, name)).OpenWrite())
			{
				// The image is encoded into memory first. An encoding error then throws before any
				// bytes reach the archive file.
				using (MemoryStream stream = new MemoryStream())
				{
					if (image != null)
						image.Save(stream, image.RawFormat);
					else if (icon != null)
						icon.Save(stream);
					else if (metafile != null)
						metafile.Save(stream, metafile.RawFormat);

					stream.WriteTo(wStream);
				}
			}

			return imageId;
		}

		public void AddImage(int imageId, CultureInfo culture, string name, object value)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			if (!culture.Equals(Culture))
			{
				ICultureDac d = GetCultureDac(culture);
				d.AddImage(imageId, name, value);
			}
			else
			{
				// An id of 0 or less allocates a new id through the other overload, and the new id
				// is not returned to the caller.
				if (imageId <= 0)
					AddImage(name, value);
				else
				{
					var image = value as Bitmap;
					var metafile = value as Metafile;
					var icon = value as Icon;

					if (image == null && icon == null && metafile == null)
						throw new ArgumentException("Invalid image type.");

					if (icon != null && string.Compare(Path.GetExtension(name), ".ico", StringComparison.OrdinalIgnoreCase) != 0)
						throw new ArgumentException("Invalid name of an icon.");

					// With an explicit id, the file "<id>.<name>" is written in place. A file with
					// that id but a different name is left beside it.
					using (Stream wStream = imagePool.GetFile(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", imageId, name))
						.OpenWrite())
					{
						using (MemoryStream stream = new MemoryStream())
						{
							if (image != null)
								image.Save(stream, image.RawFormat);
							else if (icon != null)
								icon.Save(stream);
							else if (metafile != null)
								metafile.Save(stream, metafile.RawFormat);

							stream.WriteTo(wStream);
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the image for the default language.
		/// </summary>
		/// <param name="imageId">The id of the image to update.</param>
		/// <param name="value">The image to save.</param>
		public void UpdateImage(int imageId, object value)
		{
			if (imageId < 1)
				throw new ArgumentException("Invalid image identifier.", "imageId");

			if (value == null)
				throw new ArgumentNullException("value");

			var image = value as Bitmap;
			var metafile = value as Metafile;
			var icon = value as Icon;

			if (image == null && icon == null && metafile == null)
				throw new ArgumentException("Invalid image type.");

			// The first existing file with this id is overwritten and keeps its old name. If the
			// id has no file, indexing [0] throws.
			using (Stream wStream = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.*", imageId))[0].OpenWrite())
			{
				using (MemoryStream stream = new MemoryStream())
				{
					if (image != null)
						image.Save(stream, image.RawFormat);
					else if (icon != null)
						icon.Save(stream);
					else if (metafile != null)
						metafile.Save(stream, metafile.RawFormat);

					stream.WriteTo(wStream);
				}
			}
		}

		/// <summary>
		/// Saves an image with the same image id but different content for a specific culture.
		/// </summary>
		/// <param name="imageId">the image identifier.</param>
		/// <param name="culture">the culture for which the image is intended.</param>
		/// <param name="value">the image data.</param>
		public void UpdateImage(int imageId, CultureInfo culture, object value)
		{
			if (imageId < 1)
				throw new ArgumentException("Invalid image identifier.", "imageId");

			if (culture == null)
				throw new ArgumentNullException("culture");

			if (!culture.Equals(Culture))
			{
				ICultureDac d = GetCultureDac(culture);
				d.UpdateImage(imageId, value);
			}
			else
				UpdateImage(imageId, value);
		}

		/// <summary>
		/// Gets an image from an image pool with a specified image identifier in the default language.
		/// </summary>
		/// <param name="imageId">the image identifier.</param>
		/// <param name="thumbnail">a flag, if <b>true</b> only a small preview is returned if available; otherwise the original resource.</param>
		/// <returns>the image if available; otherwise null.</returns>
		public object GetImage(int imageId, bool thumbnail)
		{
			if (thumbnail)
				throw new NotImplementedException();

			IArchiveFile[] files = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.*", imageId));

			if (files.Length != 0)
			{
				string name = files[0].Name;

				// The file is copied into memory in 32 KB chunks because Image.FromStream and the
				// Icon constructor need a seekable stream that stays open after the archive stream
				// is closed.
				MemoryStream stream = new MemoryStream();
				byte[] b = new byte[0x8000];
				int ret;

				using (Stream fStream = files[0].OpenRead())
				{
					while ((ret = fStream.Read(b, 0, b.Length)) > 0)
						stream.Write(b, 0, ret);

					stream.Position = 0;
				}

				try
				{
					if (string.Compare(Path.GetExtension(name), ".ico", StringComparison.OrdinalIgnoreCase) == 0)
						return new Icon(stream);
					else
						return System.Drawing.Image.FromStream(stream);
				}
				catch (Exception ex)
				{
					Tracing.TraceWarning("Icon resource cannot be read: '{0}' - Reason: '{1}'", imageId, ex);
				}
			}

			return null;
		}

		/// <summary>
		/// Gets an image from an image pool with a specified image identifier for a specific culture.
		/// </summary>
		/// <param name="imageId">the image identifier.</param>
		/// <param name="language">image language; used to specify a language specific image.</param>
		/// <param name="thumbnail">a flag, if <b>true</b> only a small preview is returned if available; otherwise the original resource.</param>
		/// <returns>the image if found; otherwise null.</returns>
		public object GetImage(int imageId, CultureInfo language, bool thumbnail)
		{
			if (language == null)
				throw new ArgumentNullException("language");

			if (thumbnail)
				throw new NotImplementedException();

			if (language.Equals(Culture))
				return GetImage(imageId, thumbnail);

			// Only culture engines that are already attached are consulted. A culture that exists
			// on disk but has not been opened gives null here.
			if (CultureEngines.Contains(language))
				return CultureEngines.GetCultureEngine(language).GetImage(imageId);
			else
				return null;
		}

		/// <summary>
		/// Gets the identifier of a specified image in the default language.
		/// </summary>
		/// <param name="name">the filename of the image.</param>
		/// <returns>the image identifier if found; otherwise -1.</returns>
		public int GetImageId(string name)
		{
			// The lookup matches files named "*.<name>". When several ids share the name, the
			// first file returned wins.
			IArchiveFile[] files = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "*.{0}", name));

			if (files.Length != 0)
				return int.Parse(files[0].Name.Split('.')[0], CultureInfo.InvariantCulture);

			return -1;
		}

		/// <summary>
		/// Gets the name of a specified image in the default language.
		/// </summary>
		/// <param name="imageId">the image identifier.</param>
		/// <returns>the name of the image if found; otherwise null.</returns>
		public string GetImageName(int imageId)
		{
			IArchiveFile[] files = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.*", imageId));

			if (files.Length != 0)
			{
				string name = files[0].Name;

				return name.Substring(name.IndexOf('.') + 1);
			}
			else
				return null;
		}

		/// <summary>
		/// Gets the name of a specified image for a specific language.
		/// </summary>
		/// <param name="imageId">the image identifier.</param>
		/// <param name="language">language corresponding to the name of the image's original language.</param>
		/// <returns>the name of the image if found; otherwise null.</returns>
		public string GetImageName(int imageId, CultureInfo language)
		{
			if (language == null || language.Equals(Culture))
				return GetImageName(imageId);

			if (CultureEngines.Contains(language))
				return CultureEngines.GetCultureEngine(language).GetImageName(imageId);
			else
				return null;
		}

		/// <summary>
		/// Removes an image from an image pool.
		/// </summary>
		/// <param name="imageId">the image to remove.</param>
		public void RemoveImage(int imageId)
		{
			IArchiveFile[] files = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.*", imageId));

			if (files.Length != 0)
			{
				for (int i = 0; i < files.Length; i++)
					files[i].Remove();
			}

			// The image is also removed from every attached culture engine. Culture stores that
			// are not attached keep their copies.
			foreach (CultureEngine engine in cultureEngines.Values)
				engine.RemoveImage(imageId);
		}

		/// <summary>
		/// Opens a stream for reading from an image in an image pool in the default language.
		/// </summary>
		/// <param name="imageId">the image to open for reading.</param>
		/// <returns>the stream to read from; otherwise null.</returns>
		public Stream OpenRead(int imageId)
		{
			IArchiveFile[] files = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.*", imageId));

			if (files.Length != 0)
				return files[0].OpenRead();
			else
				return null;
		}

		/// <summary>
		/// Opens a stream for reading from an image in an image pool.
		/// </summary>
		/// <param name="imageId">the image to open for reading.</param>
		/// <param name="language">language used to specify a language specific image.</param>
		/// <returns>the stream to read from; otherwise null.</returns>
		public Stream OpenRead(int imageId, CultureInfo language)
		{
			if (language == null)
				throw new ArgumentNullException("language");

			if (language.Equals(Culture))
				return OpenRead(imageId);

			if (CultureEngines.Contains(language))
				return CultureEngines.GetCultureEngine(language).OpenRead(imageId);
			else
				return null;
		}

		/// <summary>
		/// Copies an image to another image pool.
		/// </summary>
		/// <param name="imageId">the image to copy.</param>
		/// <param name="destination">the destination image pool.</param>
		/// <returns>the identifier of the copied image if found; otherwise 0. Only images loaded in memory can be copied.</returns>
		public int CopyImage(int imageId, IImagePool destination)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");

			Dictionary<CultureInfo, KeyValuePair<string, object>> images =
				new Dictionary<CultureInfo, KeyValuePair<string, object>>();

			int newImageId = 0;

			// Find the image in the default language.
			object image = GetImage(imageId, Culture, false);
			// The name always comes from the default culture, and that name is used for every copy
			// added to the destination.
			string imageName = GetImageName(imageId);

			if (image != null)
			{
				// The copy that matches the destination's own culture is added directly and fixes
				// the new id. All other cultures are collected and added afterwards as localized
				// versions under that id.
				if (destination.Culture.Equals(Culture))
					newImageId = destination.AddImage(imageName, image);
				else
					images.Add(Culture, new KeyValuePair<string, object>(imageName, image));

				// Find all other loaded images in other language.
				foreach (CultureEngine engine in CultureEngines.Values)
				{
					object cultureImage = engine.GetImage(imageId) ?? image;

					if (engine.Culture.Equals(destination.Culture))
						newImageId = destination.AddImage(imageName, cultureImage);
					else
						images.Add(engine.Culture, new KeyValuePair<string, object>(imageName, cultureImage));
				}

				// Update all loaded images at once.
				foreach (KeyValuePair<CultureInfo, KeyValuePair<string, object>> kvp in images)
				{
					// If no culture matched the destination's culture, the first collected entry
					// creates the image in the destination so that a new id exists.
					if (newImageId == 0) // If there is no image, create a new and specify the name of the image in the default language.
						newImageId = destination.AddImage(imageName, image);

					if (!destination.Culture.Equals(kvp.Key))
						destination.AddImage(newImageId, kvp.Key, kvp.Value.Key, kvp.Value.Value);
				}
			}

			return newImageId;
		}

		/// <summary>
		/// Copies an image from an image pool to an external file.
		/// </summary>
		/// <param name="imageId">the image to copy.</param>
		/// <param name="language">the language in which the image is located.</param>
		/// <param name="path">the destination path.</param>
		/// <returns>the absolute path to the created image file if the image exists; otherwise null.</returns>
		public string CopyTo(int imageId, CultureInfo language, string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			// A null language stands for the current UI culture. When there is no attached engine
			// for it, the default-culture image is copied.
			if (language == null)
				language = CultureInfo.CurrentUICulture;

			if (!language.Equals(Culture)
				&& CultureEngines.Contains(language))
			{
				return CultureEngines.GetCultureEngine(language).CopyTo(imageId, path);
			}
			else
			{
				IArchiveFile[] files = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.*", imageId));

				if (files.Length != 0)
				{
					string name = files[0].Name;

					// Try to only include the original name of the image.
					string imageName = name.Substring(name.IndexOf('.') + 1);

					// A stored name with no extension is replaced by the full "<id>.<name>" file
					// name, so the exported file does not lose its id prefix.
					if (imageName.IndexOf('.') < 0)
						imageName = name; // create a temporary file.

					FileInfo destination = new FileInfo(Path.Combine(path, imageName));

					// The export does not overwrite an existing file. The meaning of the third
					// flag depends on IArchiveFile.Copy.
					files[0].Copy(destination, false, true);

					return destination.FullName;
				}
			}

			return null;
		}

		#endregion IImagePool Members

		/// <summary>
		/// Generates a new string identifier.
		/// </summary>
		/// <returns>a new string identifier.</returns>
		public override int GenerateStringId()
		{
			return stringIdGenerator.CreateId();
		}

		#region Private/Protected Methods

		/// <summary>
		/// Loads a persistent object, but loads any children recursively in contrast to LoadModule.
		/// </summary>
		/// <param name="container">the container to load all children for.</param>
		/// <returns>the number of objects read.</returns>
		/// <remarks>This method can be used if a module or part is already loaded, but one of its part containers need to be loaded.</remarks>
		protected int LoadContainer(IPersistentObject container)
		{
			if (container == null)
				throw new ArgumentNullException("container");

			if (state != EngineState.Idle)
				throw new InvalidOperationException(DataResources.InvalidState);

			IArchiveFile file = rootFolder.GetFile(container.InstanceId.ToString(CultureInfo.InvariantCulture));

			if (!file.Exists)
				return 0;

			int count = 0;
			Stream stream = null;

			try
			{
				state = EngineState.Reading;

				stream = file.OpenRead();
				StartReading(stream);

				ObjectInfo info;

				while ((info = ReadObject()) != null)
				{
					// Update the object identifier generator.
					if (info.InstanceId >= objectIdGenerator.Id)
						objectIdGenerator.Initialize(info.InstanceId + 1);

					IPersistentObject child = Builder.CreateObject(container, GetType(info), info.InstanceId,
						info.Name, info.Index, info.Switches, info.ParentId);

					// When the builder does not create an object for a record, its fields are
					// skipped so that the reader stays aligned with the next record.
					if (child != null)
						child.ReadFields(GetFieldReader(info));
					else
						SkipFields();

					count++;
				}
			}
			finally
			{
				EndReading();

				if (stream != null)
					stream.Close();

				state = EngineState.Idle;
			}

			return count;
		}

		/// <summary>
		/// Loads the module that contains the specified root.
		/// </summary>
		/// <param name="root">an uninitialized root container instance.</param>
		/// <returns>the number of objects read.</returns>
		protected int LoadRoot(IPersistentObject root)
		{
			if (root == null)
				throw new ArgumentNullException("root");

			if (state != EngineState.Idle)
				throw new InvalidOperationException(DataResources.InvalidState);

			int count = 0;

			Stream stream = null;

			try
			{
				state = EngineState.Reading;

				stream = rootFolder.GetFile(INSTANCES).OpenRead();
				StartReading(stream);

				IPersistentObject child;
				ObjectInfo info;
				int originator = root.InstanceId;

				while ((info = ReadObject()) != null)
				{
					// The root record itself is skipped because the caller already supplies the
					// root instance. Every other object in the file is built with a null parent,
					// and the count includes the skipped root.
					if (!originator.Equals(info.InstanceId))
					{
						child = Builder.CreateObject(null, GetType(info), info.InstanceId, info.Name,
							info.Index, info.Switches, info.ParentId);

						if (child != null)
							child.ReadFields(GetFieldReader(info));
						else
							SkipFields();
					}
					else
						SkipFields();

					count++;
				}
			}
			finally
			{
				EndReading();

				if (stream != null)
					stream.Close();

				state = EngineState.Idle;
			}

			return count;
		}

		#region File based dac

		/// <summary>
		/// Called when the dac is about to close... but is still opened.
		/// </summary>
		protected void Closing()
		{
			typeBinder.Clear();

			state = EngineState.Closed;
		}

		protected virtual void Closed()
		{
		}

		/// <summary>
		/// Invoked if the dac detected that an update is needed (read: different version of the .NET Framework was used).
		/// </summary>
		/// <param name="oldVersion">the old version of the .NET Framework that stored the specified file based dac.</param>
		protected virtual void Update(Version oldVersion)
		{
			// This is raised when the Dac is being opened.
			UpdateEventArgs e = new UpdateEventArgs(Name, oldVersion, Version);

			OnUpdate(e);

			if (e.Cancel)
				throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, DataResources.UpdateFailed, Name, oldVersion, Version));
		}

		/// <summary>
		/// Checks the .NET Framework version stored in the DAC, with that of our current version.
		/// </summary>
		/// <param name="storedVersion">The version of the .NET framework stored in the DAC.</param>
		/// <returns>true if the stored version is older than the current version.</returns>
		protected bool CheckVersion(Version storedVersion)
		{
			if (storedVersion == null)
				throw new ArgumentNullException("storedVersion");

			// A newer stored version cannot be read and throws. An older one triggers Update
			// during Open.
			if (Version > storedVersion)
				return true;
			else if (Version < storedVersion)
				throw new GeneralSyritiaException(string.Format(CultureInfo.CurrentCulture, DataResources.VersionConflict, Name, storedVersion, Version));
			else
				return false;
		}

		#endregion File based dac

		#region Type info

		/// <summary>
		/// Adds an type info to the type pool.
		/// </summary>
		/// <param name="qualifiedName">an assembly qualified name of a type.</param>
		/// <param name="typeId">an identifier to the type.</param>
		/// <param name="baseTypeId">an identifier to the base type, 0 being none.</param>
		protected void AddTypeInfo(string qualifiedName, int typeId, int baseTypeId)
		{
			typePool.Add(typeId, qualifiedName, baseTypeId);

			// The next id is kept above every loaded id, so ids allocated later never collide. For
			// example, loading ids 1, 2 and 7 sets the next id to 8.
			if (typeId >= nextTypeInfoId)
				nextTypeInfoId = typeId + 1;
		}

		#endregion Type info

		#region Field name

		/// <summary>
		/// Adds a field name to the field name pool.
		/// </summary>
		/// <param name="name">the name of the field.</param>
		/// <param name="id">the identifier of the field.</param>
		protected void AddFieldName(string name, int id)
		{
			fieldNamePool.Add(name, id);

			// This works the same way as the type ids. After field id 5 is loaded, the next new
			// field name gets 6.
			if (id >= nextFieldNameId)
				nextFieldNameId = id + 1;
		}

		#endregion Field name

		#region CultureString

		protected void AddCultureString(int id, string value)
		{
			Builder.SetCultureString(this, id, value, Culture);
		}

		#endregion CultureString

		/// <summary>
		/// Called when a module (or container) is empty.
		/// </summary>
		/// <param name="module">the module that has been emptied.</param>
		protected void OnModuleEmpty(IPersistentObject module)
		{
			if (module == null)
				throw new ArgumentNullException("module");

			//	Make sure the module no longer exists.
			rootFolder.GetFile(module.InstanceId.ToString(CultureInfo.InvariantCulture)).Remove();
		}

		/// <summary>
		/// Called when a CultureString needs an identifier (id to 0).
		/// </summary>
		protected void OnWriteCultureString(ICultureString cs)
		{
			// Strings get ids lazily. Id 0 means that no id has been assigned yet.
			if (cs.Id == 0)
				cs.OnIdCreated(stringIdGenerator.CreateId());
		}

		#region Type operations

		/// <summary>
		/// Gets the identifier associated with the specified .NET type.
		/// </summary>
		/// <param name="type">a .NET type.</param>
		/// <returns>the identifier associated with the type.</returns>
		/// <remarks>If no identifier has been associated with the type, an ew identifier is created and provided.</remarks>
		protected int GetTypeId(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			int id;

			if (!typePool.TryToFind(type, out id))
			{
				// The id is reserved before recursing into the base type, so a derived type always
				// has a lower id than its base type when both are new.
				id = nextTypeInfoId;
				nextTypeInfoId++;

				Type baseType = type.BaseType;
				int baseTypeId = 0;

				// Base types are registered down to the root of the chain. The 0 for a type with
				// no base type ends the walk in GetType.
				if (baseType != null)
					baseTypeId = GetTypeId(baseType);

				typePool.Add(id, type, baseTypeId);
			}

			return id;
		}

		/// <summary>
		/// Gets the type identifier associated with the specified persistent object.
		/// </summary>
		/// <param name="obj">the object to map the type of.</param>
		/// <returns>the identifier to the type of the object as stored in the type pool.</returns>
		protected int GetTypeId(IPersistentObject obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			// The stored type info is tried first, so an object whose type did not resolve when
			// loaded keeps its original type id when it is written back.
			if (!typePool.TryToFind(obj.TypeInfo, out int typeId))
				typeId = GetTypeId(obj.GetType());

			return typeId;
		}

		/// <summary>
		/// Gets the fully qualified name of the type associated with the specified type identifier.
		/// </summary>
		/// <param name="typeId">the identifier for the type of interest.</param>
		/// <returns>the fully qualified name of the type associated with the specified type identifier.</returns>
		protected string GetTypeInfo(int typeId)
		{
			return typePool.GetQualifiedName(typeId);
		}

		/// <summary>
		/// Gets the .NET type matching the specified object information.
		/// </summary>
		/// <param name="info">the information that describes the object's characteristics, including the object's type information identifier.</param>
		/// <returns>the .NET type if the assembly of the type is accessible; otherwise null.</returns>
		/// <remarks>This method is used when reading object's from the persistent storage.</remarks>
		protected Type GetType(ObjectInfo info)
		{
			if (info == null)
				throw new ArgumentNullException("info");

			int typeId = typePool[info.TypeInfo];
			Type type = typePool[typeId];

			// When the stored type is not available, the object is marked unresolved and the
			// nearest loaded base type is used. The result is null if none resolves.
			if (type == null)
			{
				info.Unresolved = true;

				// Try to find the first available base type.
				typeId = typePool.GetBaseTypeId(typeId);

				while (typeId != 0)
				{
					type = typePool[typeId];

					if (type != null)
						break;
					else
						typeId = typePool.GetBaseTypeId(typeId);
				}
			}

			return type;
		}

		#endregion Type operations

		/// <summary>
		/// Adds a new culture engine.
		/// </summary>
		/// <param name="engine">the culture engine to add.</param>
		/// <param name="hintCulture">an optional culture to apply to the culture engine. This is used when a new culture engine instance is created.</param>
		private void AddCultureEngine(CultureEngine engine, CultureInfo hintCulture)
		{
			// Engines that already know their culture keep it. The hint only fills in a culture
			// that is missing.
			if (engine.Culture == null)
				engine.Culture = hintCulture;

			CultureEngines.Add(engine);
		}

		/// <summary>
		/// Gets the object identifier of a specific field name from a file based dac. If not available, a new identifier is created.
		/// </summary>
		/// <param name="fieldName">the field name to map the identifier of.</param>
		/// <returns>the field name associated with the identifier.</returns>
		protected int GetFieldNameId(string fieldName)
		{
			int value;

			// Unknown field names get the next id, so that every name written to the pool has a
			// stable id.
			if (!fieldNamePool.TryGetValue(fieldName, out value))
			{
				value = nextFieldNameId;
				nextFieldNameId++;

				fieldNamePool.Add(fieldName, value);
			}

			return value;
		}

		/// <summary>
		/// Gets the field name associated with the specified identifier.
		/// </summary>
		/// <param name="id">an identifier for a field name.</param>
		/// <returns>the field name corresponding to the specified identifier.</returns>
		protected string GetFieldName(int id)
		{
			return fieldNamePool.ReverseLookup(id);
		}

		#endregion Protected Methods

		#region Methods dealing with IO

		/// <summary>
		/// Writes the header to the stream.
		/// </summary>
		private void WriteHeader()
		{
			using (Stream stream = rootFolder.GetFile(DAC_INFO).OpenWrite())
			{
				WriteHeader(stream, Version, objectIdGenerator.Id, stringIdGenerator.Id, repositoryIdGenerator.Id,
					imageIdGenerator.Id, Culture);
			}
		}

		/// <summary>
		/// Writes the type info pool to the stream.
		/// </summary>
		private void WriteTypeInfoPool()
		{
			using (Stream stream = rootFolder.GetFile(TYPE_INFO_POOL).OpenWrite())
			{
				WriteTypeInfoPool(stream);
			}
		}

		/// <summary>
		/// Writes the field name pool to the stream.
		/// </summary>
		private void WriteFieldNamePool()
		{
			using (Stream stream = rootFolder.GetFile(FIELD_NAME_POOL).OpenWrite())
			{
				WriteFieldNamePool(stream);
			}
		}

		/// <summary>
		/// Writes the string pool to the stream.
		/// </summary>
		private void WriteStringPool()
		{
			using (Stream stream = rootFolder.GetFile(STRING_POOL).OpenWrite())
			{
				WriteStringPool(stream);
			}
		}

		/// <summary>
		/// Reads the header and initializes the culture and the identifier generators.
		/// </summary>
		/// <returns>the version of the object store.</returns>
		private Version ReadHeader()
		{
			using (Stream stream = rootFolder.GetFile(DAC_INFO).OpenRead())
			{
				ContainerHeader header = ReadHeader(stream);

				InitializeCulture(header.Culture);

				objectIdGenerator.Initialize(header.NextObjectId);
				stringIdGenerator.Initialize(header.NextStringId);
				repositoryIdGenerator.Initialize(header.NextRepositoryId);
				imageIdGenerator.Initialize(header.NextImageId);

				return header.Version;
			}
		}

		/// <summary>
		/// Reads the type info pool from the stream.
		/// </summary>
		private void ReadTypeInfoPool()
		{
			IArchiveFile file = rootFolder.GetFile(TYPE_INFO_POOL);

			if (file.Exists)
			{
				using (Stream stream = file.OpenRead())
				{
					// A pool is cleared only when its file exists. Without the file, the in-memory
					// pool keeps whatever it held before.
					typePool.Clear();
					ReadTypeInfoPool(stream);
				}
			}
		}

		/// <summary>
		/// Reads the field name pool from the stream.
		/// </summary>
		private void ReadFieldNamePool()
		{
			IArchiveFile file = rootFolder.GetFile(FIELD_NAME_POOL);

			if (file.Exists)
			{
				using (Stream stream = file.OpenRead())
				{
					fieldNamePool.Clear();
					ReadFieldNamePool(stream);
				}
			}
		}

		/// <summary>
		/// Reads the string pool from the stream.
		/// </summary>
		private int ReadStringPool()
		{
			IArchiveFile file = rootFolder.GetFile(STRING_POOL);

			if (file.Exists)
			{
				using (Stream stream = file.OpenRead())
				{
					// A missing string pool file counts as zero strings read.
					return ReadStringPool(stream);
				}
			}
			else
				return 0;
		}

		#endregion Methods dealing with IO
	}
}
