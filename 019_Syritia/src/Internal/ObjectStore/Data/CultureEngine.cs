/*
 * Abstract base for a data container bound to one culture, holding the IDac it was built with and
 * a fixed format version of 1.1.0. The public Create and Open check their arguments and refuse to
 * run while the engine is open, then hand the work to the subclass's OnCreate or OnOpen. Close
 * runs the Closing hook and then the Closed hook. Subclasses supply naming, storage, string pool
 * loading, transactional storing and image handling, and can use CheckVersion to compare stored
 * data against this code's version.
 */
using System;
using System.Globalization;
using System.IO;
using Syritia.Internal.ObjectStore.Common;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Data
{
	internal abstract class CultureEngine : DataContainer, ICultureDac
	{
		/// <summary>
		/// The format version of this code; CheckVersion compares every stored version against it.
		/// </summary>
		private Version version = new Version(1, 1, 0);
		public override Version Version
		{
			get
			{
				return version;
			}
		}

		private CultureInfo culture;
		public CultureInfo Culture
		{
			get
			{
				return culture;
			}
			// The key in a CultureEngineDictionary is taken from Culture when the engine is added,
			// so changing the culture afterwards leaves the engine filed under its old LCID.
			internal set
			{
				culture = value;
			}
		}

		private IDac container;
		public IDac Dac
		{
			get
			{
				return container;
			}
		}

		protected abstract void OnCreate(IArchive archive, string name);

		protected abstract void OnOpen(IArchive archive, string name);

		protected abstract bool Exists();

		protected CultureEngine(IDac container)
		{
			this.container = container;
		}
		
		public void Create(IArchive archive, string name, CultureInfo culture)
		{
			if (archive == null)
			{
				throw new ArgumentNullException("archive");
			}
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			if (culture == null)
			{
				throw new ArgumentNullException("culture");
			}

			if (IsOpen)
			{
				throw new InvalidOperationException(DataResources.DacAlreadyOpen);
			}

			// Culture is set before OnCreate so the subclass can read it while creating storage.
			this.culture = culture;
			OnCreate(archive, name);
		}

		public virtual void Open(IArchive archive, string name)
		{
			if (archive == null)
			{
				throw new ArgumentNullException("archive");
			}
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			if (IsOpen)
			{
				throw new InvalidOperationException(DataResources.DacAlreadyOpen);
			}

			OnOpen(archive, name);
		}

		/// <summary>
		/// Close does not test IsOpen itself; any such check belongs in the Closing or Closed
		/// overrides.
		/// </summary>
		public void Close()
		{
			Closing();
			Closed();
		}

		public bool Exists(IArchive archive, string name)
		{
			if (archive == null)
			{
				throw new ArgumentNullException("archive");
			}
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			// Like Create and Open, Exists is only allowed while the engine is closed.
			if (IsOpen)
			{
				throw new InvalidOperationException(DataResources.DacAlreadyOpen);
			}

			// Both the archive and the named folder inside it must exist; && skips GetFolder when
			// the archive is missing.
			return archive.Exists && archive.GetFolder(name).Exists;
		}

		public override string ToString()
		{
			return Name + ", Culture = " + culture;
		}

		protected virtual void Closing()
		{
		}

		protected virtual void Closed()
		{
		}

		protected void InitializeCulture(CultureInfo value)
		{
			culture = value;
		}

		/// <summary>
		/// Returns true when the stored data is older than Version, false when it is equal, and
		/// throws when it is newer. Example: against 1.0.0 the result is true, against 1.1.0 false,
		/// and against 1.2.0 a GeneralSyritiaException.
		/// </summary>
		protected bool CheckVersion(Version storedVersion)
		{
			if (storedVersion == null)
			{
				throw new ArgumentNullException("storedVersion");
			}

			if (Version > storedVersion)
			{
				return true;
			}
			if (Version < storedVersion)
			{
				throw new GeneralSyritiaException(String.Format(CultureInfo.CurrentCulture, 
					DataResources.VersionConflict, Name, storedVersion, Version));
			}

			return false;
		}

		protected virtual void Update(Version version)
		{
		}

		public abstract string Name
		{
			get;
			set;
		}

		public abstract bool IsOpen
		{
			get;
		}

		public abstract bool IsReadOnly
		{
			get;
		}

		public abstract IArchive Archive
		{
			get;
		}

		public abstract void Clear();
		
		public abstract void Copy(CultureEngine destination);

		public abstract void Rename(IArchive archive, string oldName, string newName);

		public abstract int LoadStringPool();

		public abstract void Delete(string connectionString);

		public abstract void StartStoring();

		public abstract void CommitStoring();

		public abstract void AbortStoring();
		
		public abstract object GetImage(int imageId);

		public abstract Stream OpenRead(int imageId);

		public abstract int GetImageId(string name);

		public abstract string GetImageName(int imageId);

		public abstract IArchiveFile[] GetImageFiles();

		public abstract void AddImage(int imageId, string name, object value);

		public abstract void UpdateImage(int imageId, object value);

		public abstract void RemoveImage(int imageId);

		public abstract IArchiveFile GetFile(int imageId);

		public abstract string CopyTo(int imageId, string path);
	}
}
