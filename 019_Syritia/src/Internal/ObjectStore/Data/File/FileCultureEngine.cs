/*
 * Keeps one culture's strings and images in an archive folder that holds a header file, a
 * string-pool file and an image subfolder whose files are named "<id>.<name>". Create or open sets
 * the folders and the read-only flag and moves the state from Closed to Idle. StartStoring moves
 * it to Writing, and CommitStoring rewrites the header and string pool through the subclass's
 * writers before it returns to Idle. Images are written at once and found by the id prefix of
 * their file name. AddCultureString lets a subclass pass a string to the container's builder under
 * this engine's culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

using Syritia.Archive;

namespace Syritia.Internal.ObjectStore.Data.File {

	/// <summary>
	/// The base of a file based culture engine: a folder "&lt;store&gt;.&lt;culture&gt;" beside the store
	/// that holds a header, the strings of one culture and that culture's images. Subclasses define
	/// how the header and the string pool are written.
	/// </summary>
	internal abstract class FileCultureEngine : CultureEngine {

		/// <summary>
		/// Names of the header file, the string-pool file and the image subfolder inside the root
		/// folder.
		/// </summary>
		protected const string DAC_INFO = "DacInfo";
		protected const string STRING_POOL = "StringPool";
		protected const string IMAGE_POOL = "ImagePool";

		private IArchive archive;
		private IArchiveFolder rootFolder;
		private IArchiveFolder imagePool;
		private bool readOnly;
		/// <summary>
		/// IsOpen is true in Idle, Reading and Writing. The storing methods check this state, so a
		/// store can be started only from Idle.
		/// </summary>
		private EngineState state = EngineState.Closed;

		protected FileCultureEngine(IDac container) : base(container) {
		}

		protected abstract void WriteHeader(Stream stream);

		protected abstract void WriteStringPool(Stream stream);

		protected abstract CultureContainerHeader ReadHeader(Stream stream);

		protected abstract int ReadStringPool(Stream stream);

		public override string Name {
			get { return rootFolder == null ? null : rootFolder.Name; }
			set {
				if (value == null)
					throw new ArgumentNullException("value");
				// Nothing happens before a folder is set or when the name is unchanged. After a
				// rename, imagePool is fetched again so that it refers to the folder under its new
				// name.
				if (rootFolder != null && value != rootFolder.Name) {
					rootFolder.Name = value;
					imagePool = rootFolder.GetFolder(IMAGE_POOL);
				}
			}
		}

		public override bool IsOpen {
			get { return state != EngineState.Closed; }
		}

		public override bool IsReadOnly {
			get { return readOnly; }
		}

		public override IArchive Archive {
			get { return archive; }
		}

		protected override void OnCreate(IArchive archive, string name) {
			this.archive = archive;
			// An existing folder or image folder is reused rather than rejected.
			rootFolder = archive.FolderExists(name) ? archive.GetFolder(name) : archive.CreateFolder(name);
			imagePool = rootFolder.FolderExists(IMAGE_POOL) ? rootFolder.GetFolder(IMAGE_POOL) : rootFolder.CreateFolder(IMAGE_POOL);
			readOnly = archive.ReadOnly;
			state = EngineState.Idle;
			// Header and string pool are written at once, so a new store has both files before
			// OnOpen ever reads DacInfo. This needs rootFolder to be set first.
			WriteFiles();
		}

		protected override void OnOpen(IArchive archive, string name) {
			this.archive = archive;
			// The folder, its image subfolder and the DacInfo file are fetched directly and are
			// expected to exist.
			rootFolder = archive.GetFolder(name);
			imagePool = rootFolder.GetFolder(IMAGE_POOL);

			CultureContainerHeader header;
			using (Stream stream = rootFolder.GetFile(DAC_INFO).OpenRead())
				header = ReadHeader(stream);

			// A newer store throws here; an older one is read as it is.
			if (CheckVersion(header.Version))
				Update(header.Version);

			// The culture comes from the stored header, not from the current UI culture that
			// Create uses.
			InitializeCulture(header.Culture);
			readOnly = archive.ReadOnly;
			state = EngineState.Idle;
		}

		protected override bool Exists() {
			return rootFolder != null && rootFolder.Exists;
		}

		protected override void Closing() {
			state = EngineState.Closed;
		}

		public override void Clear() {
			if (!IsOpen)
				throw new InvalidOperationException(DataResources.DacIsClosed);

			// Every image file is removed. The header and string pool are then rewritten from
			// whatever the subclass's writers hold.
			foreach (IArchiveFile file in imagePool.GetFiles("*"))
				file.Remove();
			WriteFiles();
		}

		public override void Copy(CultureEngine destination) {
			if (destination == null)
				throw new ArgumentNullException("destination");
			if (!IsOpen)
				throw new InvalidOperationException(DataResources.SourceDacClosed);
			if (!destination.IsOpen)
				throw new InvalidOperationException(DataResources.DestinationDacClosed);

			foreach (IArchiveFile file in GetImageFiles()) {
				// Example: for "12.logo.png", pos is 2, the id is 12 and the name is "logo.png".
				// Each image is decoded by GetImage and re-encoded by the destination's AddImage.
				int pos = file.Name.IndexOf('.');
				int imageId = int.Parse(file.Name.Substring(0, pos), CultureInfo.InvariantCulture);
				destination.AddImage(imageId, file.Name.Substring(pos + 1), GetImage(imageId));
			}
		}

		public override void Rename(IArchive archive, string oldName, string newName) {
			if (archive == null)
				throw new ArgumentNullException("archive");
			if (oldName == null)
				throw new ArgumentNullException("oldName");
			if (newName == null)
				throw new ArgumentNullException("newName");

			// Only the folder in the given archive is renamed; this engine's own rootFolder field
			// is left as it is.
			if (oldName != newName)
				archive.GetFolder(oldName).Name = newName;
		}

		public override int LoadStringPool() {
			if (!IsOpen)
				throw new InvalidOperationException(DataResources.DacIsClosed);

			// A missing string-pool file yields 0 strings. Otherwise the count comes from the
			// subclass's reader.
			IArchiveFile file = rootFolder.GetFile(STRING_POOL);
			if (!file.Exists)
				return 0;

			state = EngineState.Reading;
			try {
				using (Stream stream = file.OpenRead())
					return ReadStringPool(stream);
			}
			finally {
				// The finally block returns the state to Idle even when reading throws. While in
				// Reading, StartStoring is refused.
				state = EngineState.Idle;
			}
		}

		public override void Delete(string connectionString) {
			if (connectionString == null)
				throw new ArgumentNullException("connectionString");
			if (IsOpen)
				throw new InvalidOperationException(DataResources.DacAlreadyOpen);

			// The archive used is the one kept from an earlier create or open; with none kept,
			// nothing is removed.
			if (archive != null && archive.FolderExists(connectionString))
				archive.GetFolder(connectionString).Remove();
		}

		public override void StartStoring() {
			if (state != EngineState.Idle)
				throw new InvalidOperationException(DataResources.InvalidState);
			state = EngineState.Writing;
		}

		public override void CommitStoring() {
			if (state != EngineState.Writing)
				throw new InvalidOperationException(DataResources.InvalidState);
			// Files are written before the state returns to Idle. If writing throws, the state
			// stays Writing, so AbortStoring can still be called.
			WriteFiles();
			state = EngineState.Idle;
		}

		public override void AbortStoring() {
			if (state != EngineState.Writing)
				throw new InvalidOperationException(DataResources.InvalidState);
			// Nothing is written here. Images added during the session are already in the archive
			// and stay there.
			state = EngineState.Idle;
		}

		public override object GetImage(int imageId) {
			IArchiveFile file = FindImage(imageId);
			if (file == null)
				return null;

			// The file is copied into memory, and that stream is left open because an Image or
			// Icon built from a stream keeps reading from it.
			MemoryStream stream = new MemoryStream();
			using (Stream source = file.OpenRead())
				source.CopyTo(stream);
			stream.Position = 0;

			// The extension is compared without regard to case. ".ico" yields an Icon; every other
			// file goes through Image.FromStream.
			if (string.Compare(Path.GetExtension(file.Name), ".ico", StringComparison.OrdinalIgnoreCase) == 0)
				return new Icon(stream);
			return Image.FromStream(stream);
		}

		public override Stream OpenRead(int imageId) {
			IArchiveFile file = FindImage(imageId);
			return file == null ? null : file.OpenRead();
		}

		public override int GetImageId(string name) {
			// The match is on the name after the id. For example, "logo.png" gives the pattern
			// "*.logo.png", so "12.logo.png" returns 12. The first match wins, and -1 means no
			// match.
			IArchiveFile[] files = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "*.{0}", name));
			if (files.Length != 0)
				return int.Parse(files[0].Name.Split('.')[0], CultureInfo.InvariantCulture);
			return -1;
		}

		public override string GetImageName(int imageId) {
			IArchiveFile file = FindImage(imageId);
			// Everything after the first dot: "12.logo.png" gives "logo.png".
			return file == null ? null : file.Name.Substring(file.Name.IndexOf('.') + 1);
		}

		public override IArchiveFile[] GetImageFiles() {
			return imagePool.GetFiles("*");
		}

		public override void AddImage(int imageId, string name, object value) {
			if (name == null)
				throw new ArgumentNullException("name");
			if (value == null)
				throw new ArgumentNullException("value");

			// Any earlier image of the id is replaced, so one file stands for each id.
			RemoveImage(imageId);
			// RemoveImage runs first, so a new file "{id}.{name}" is created rather than
			// overwriting an old one with a different name.
			using (Stream stream = imagePool.CreateFile(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", imageId, name)).OpenWrite())
				SaveImage(stream, value);
		}

		public override void UpdateImage(int imageId, object value) {
			if (value == null)
				throw new ArgumentNullException("value");

			// The existing file and its name are kept, and only the content is replaced. An
			// unknown id throws instead of adding a file.
			IArchiveFile file = FindImage(imageId);
			if (file == null)
				throw new ArgumentException("Invalid image identifier.", "imageId");

			using (Stream stream = file.OpenWrite())
				SaveImage(stream, value);
		}

		public override void RemoveImage(int imageId) {
			// The dot in "{id}.*" keeps id 1 from matching "12.x".
			foreach (IArchiveFile file in imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.*", imageId)))
				file.Remove();
		}

		public override IArchiveFile GetFile(int imageId) {
			return FindImage(imageId);
		}

		public override string CopyTo(int imageId, string path) {
			if (path == null)
				throw new ArgumentNullException("path");

			IArchiveFile file = FindImage(imageId);
			if (file == null)
				return null;

			// The copy is named without the id prefix, and its full path is returned.
			FileInfo destination = new FileInfo(Path.Combine(path, file.Name.Substring(file.Name.IndexOf('.') + 1)));
			file.Copy(destination, false, true);
			return destination.FullName;
		}

		protected void AddCultureString(int id, string value) {
			Dac.Builder.SetCultureString(Dac, id, value, Culture);
		}

		private IArchiveFile FindImage(int imageId) {
			// When several files share the id prefix, the first one returned by the folder is
			// used.
			IArchiveFile[] files = imagePool.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.*", imageId));
			return files.Length == 0 ? null : files[0];
		}

		private void WriteFiles() {
			// The header is written before the string pool, and both go through OpenWrite on the
			// root folder's files.
			using (Stream stream = rootFolder.GetFile(DAC_INFO).OpenWrite())
				WriteHeader(stream);
			using (Stream stream = rootFolder.GetFile(STRING_POOL).OpenWrite())
				WriteStringPool(stream);
		}

		private static void SaveImage(Stream stream, object value) {
			Icon icon = value as Icon;
			Image image = value as Image;

			// An Icon is checked first. An in-memory bitmap has no file encoder of its own, so it
			// is saved as PNG; other images keep their raw format.
			if (icon != null)
				icon.Save(stream);
			else if (image != null)
				image.Save(stream, image.RawFormat.Guid == ImageFormat.MemoryBmp.Guid ? ImageFormat.Png : image.RawFormat);
			else
				throw new ArgumentException("Invalid image type.");
		}
	}
}
