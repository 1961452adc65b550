using System;
using System.Collections.Generic;
using System.Globalization;

using Syritia.Archive;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Data
{
	/// <summary>
	/// The base of a data access container (Dac): an object store kept in an archive under a name.
	/// It holds the builder that turns stored records into objects and the store's own culture;
	/// the storage itself is left to the subclasses.
	/// </summary>
	internal abstract class Engine : DataContainer, IDac
	{
		private IBuilder builder;
		private CultureInfo culture;
		private readonly TypeBinder typeBinder = new TypeBinder();

		/// <summary>
		/// Raised while a store of an older version is opened; setting Cancel refuses the update.
		/// </summary>
		public event EventHandler<UpdateEventArgs> Updated;

		protected Engine()
		{
		}

		protected Engine(IBuilder builder)
		{
			if (builder == null)
				throw new ArgumentNullException("builder");

			this.builder = builder;
		}

		/// <summary>
		/// Binds the stored type names of this store to types.
		/// </summary>
		protected TypeBinder TypeBinder
		{
			get { return typeBinder; }
		}

		public IBuilder Builder
		{
			get { return builder; }
		}

		/// <summary>
		/// Gets the culture of the store's own strings and images.
		/// </summary>
		public CultureInfo Culture
		{
			get { return culture; }
		}

		/// <summary>
		/// An engine of this kind keeps one root per store.
		/// </summary>
		public virtual bool MultiRoot
		{
			get { return false; }
		}

		/// <summary>
		/// Creates a new store, whose culture is the current UI culture.
		/// </summary>
		public void Create(IArchive archive, string name)
		{
			if (archive == null)
				throw new ArgumentNullException("archive");

			if (name == null)
				throw new ArgumentNullException("name");

			if (IsOpen)
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, DataResources.DacAlreadyOpen, name));

			culture = CultureInfo.CurrentUICulture;
			OnCreate(archive, name);
		}

		protected void InitializeCulture(CultureInfo value)
		{
			culture = value;
		}

		protected void OnUpdate(UpdateEventArgs e)
		{
			EventHandler<UpdateEventArgs> handler = Updated;

			if (handler != null)
				handler(this, e);
		}

		protected abstract void OnCreate(IArchive archive, string name);

		public abstract IArchive Archive { get; }

		public abstract IImagePool ImagePool { get; }

		public abstract IFileRepository FileRepository { get; }

		public abstract IArchive FileArchive { get; }

		public abstract bool IsStoring { get; }

		public abstract void StartStoring();

		public abstract void CommitStoring();

		public abstract void AbortStoring();

		public abstract IGenerator Generator { get; }

		public abstract IPersistentObject GetRoot(string name);

		public abstract IPersistentObject[] GetRoots();

		public abstract void LoadStringPool(IList<CultureInfo> languages);

		public abstract int Load(IPersistentObject originator);

		public abstract int Store(IPersistentObject obj);

		public abstract int Remove(IPersistentObject obj);

		public abstract bool IsOpen { get; }

		public abstract bool IsReadOnly { get; }

		public abstract string Name { get; set; }

		public abstract void Open(IArchive archive, string name);

		public abstract void Clear();

		public abstract bool Exists(IArchive archive, string name);

		public abstract void Close();

		public abstract void Rename(IArchive archive, string oldName, string newName);

		public abstract void Delete(IArchive archive, string name);

		public abstract bool ExistsCultureEngine(CultureInfo culture);

		public abstract ICultureDac GetCultureDac(CultureInfo culture);

		public abstract int GenerateStringId();

		public override string ToString()
		{
			return Name + ", Culture = " + culture;
		}
	}
}
