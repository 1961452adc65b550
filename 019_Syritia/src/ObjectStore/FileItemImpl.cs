/*
 * Represents one file held in a repository under an integer id, together with the automation
 * object whose Root.Container supplies that repository. Every operation passes the id to the
 * repository, which is looked up from the context on each call, so an instance needs a non-null
 * context to work. Only the public constructors add a file to the repository. The private
 * constructor and both clone paths reuse an existing id, so clones refer to the same stored data.
 * Serialization writes the id and, outside the Persistence state, the context.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Permissions;

using Syritia.Internal.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Data;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore {

	/// <summary>
	/// Represents a file stored in the OBJECT:STORE.
	/// </summary>
	[Serializable]
	[Obsolete("This class is not supported.")]
	public sealed class FileItemImpl : FileItem, ISerializable, IContextCloneable {

		private AutomationObject context;
		private int fileId;

		/// <summary>Gets the context of the file, which is the direct parent .</summary>
		public AutomationObject Context {
			get { return this.context; }
		}

		public override bool IsCheckedOut {
			get { return this.FileRepository.IsCheckedOut(this.fileId); }
		}

		public override bool Exists {
			get { return this.FileRepository.ExistsData(this.fileId); }
		}

		/// <summary>
		/// Resolved on every access, so it follows whatever context the instance currently holds.
		/// </summary>
		private IFileRepository FileRepository {
			get { return this.context.Root.Container.FileRepository; }
		}

		/// <summary>
		/// Only for internal use.
		/// </summary>
		private FileItemImpl(AutomationObject context, Int32 fileId) {
			this.context = context;
			this.fileId = fileId;
		}

		/// <summary>
		/// Initializes a new instance of the FileItem class.
		/// </summary>
		/// <param name="context">The File's object store context.</param>
		/// <param name="filename">The filename.</param>
		public FileItemImpl(AutomationObject context, String filename)
			: this(context, new FileInfo(filename)) {
		}

		/// <summary>
		/// Initializes a new instance of the FileItem class.
		/// </summary>
		/// <param name="context">The File's object store context.</param>
		/// <param name="file">The File to be added.</param>
		public FileItemImpl(AutomationObject context, FileInfo file) {
			this.context = context;
			// The context must be assigned before this line, because FileRepository reads it to
			// find where the file is added.
			this.fileId = this.FileRepository.Add(file);
		}

		private FileItemImpl(FileItemImpl original, AutomationObject context) {
			this.context = context;
			// Only the id is copied, so the clone and the original refer to the same repository
			// data under different contexts.
			this.fileId = original.fileId;
		}

		/// <summary>
		/// Mirrors GetObjectData. In the Persistence state, the context comes from
		/// StreamingContext.Context instead of the stream, so reader and writer must use the same
		/// state.
		/// </summary>
		private FileItemImpl(SerializationInfo info, StreamingContext context) {
			if (info == null) throw new ArgumentNullException("info");
			// Besondere Behandlung für ObjectStore.Persist
			if (context.State == StreamingContextStates.Persistence)
				this.context = (AutomationObject) context.Context;
			else
				this.context = info.GetValue("context", typeof(AutomationObject)) as AutomationObject;
			this.fileId = info.GetInt32("fileId");
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context) {
			if (info == null) throw new ArgumentNullException("info");
			// Besondere Behandlung für ObjectStore.Persist
			if (context.State != StreamingContextStates.Persistence)
				info.AddValue("context", this.context);
			info.AddValue("fileId", this.fileId);
		}

		public override String ToString() {
			return this.FileRepository.GetDataName(this.fileId);
		}

		public override void Delete() {
			// The memento is created before the data is removed. Afterwards the id becomes 0, and
			// later calls pass 0 to the repository.
			this.context.CreateMemento();
			this.FileRepository.RemoveData(this.fileId);
			this.fileId = 0;
		}

		public override FileInfo GetFile() {
			// A checked-out file is returned from its checkout path. Otherwise the data is fetched
			// with true as the last argument.
			if (this.IsCheckedOut) {
				return new FileInfo(this.FileRepository.CheckoutPath(this.fileId));
			}
			return (FileInfo) this.FileRepository.GetData(this.fileId, true);
		}

		public override FileInfo GetFile(DirectoryInfo directory) {
			if (directory != null) {
				// Unlike GetFile(), this overload does not check the checked-out state. A null
				// directory falls back to the same call that GetFile() makes for a file that is
				// not checked out.
				return (FileInfo)this.FileRepository.GetData(this.fileId, directory.FullName, true);
			}
			return (FileInfo)this.FileRepository.GetData(this.fileId, true);
		}

		public override FileInfo CheckOut() {
			return CheckOut(null);
		}

		public override FileInfo CheckOut(DirectoryInfo directory) {
			FileInfo fi;
			if (directory != null) {
				// Makes the same repository calls as GetFile(DirectoryInfo), except that it passes
				// false as the last argument.
				fi = (FileInfo)FileRepository.GetData(fileId, directory.FullName, false);
			} else {
				fi = (FileInfo)FileRepository.GetData(fileId, false);
			}
			return fi;
		}

		public override void CheckIn() {
			this.FileRepository.SetData(this.fileId, false);
		}

		public override void UndoCheckOut() {
			this.FileRepository.UndoCheckout(this.fileId);
		}

		#region IContextCloneable Members

		public static void Clone(AutomationObject context, ref FileItemImpl current, FileItemImpl original) {
			if (original != null) {
				// A null original leaves current unchanged. A null current gets a new instance
				// bound to context. An existing current keeps its own context and takes only the
				// id.
				if (current == null)
					current = new FileItemImpl(context, original.fileId);
				else
					current.fileId = original.fileId;
			}
		}

		Object IContextCloneable.Clone(Object context) {
			// The cast throws InvalidCastException when the argument is not an AutomationObject.
			return new FileItemImpl(this, (AutomationObject) context);
		}

		#endregion IContextCloneable Members
	}
}
