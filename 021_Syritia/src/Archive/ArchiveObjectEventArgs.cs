/*
 * Event data that carries one archive object, set once at construction and read-only afterward.
 */
namespace Syritia.Archive {
	using System;

	public class ArchiveObjectEventArgs : EventArgs {
		public ArchiveObjectEventArgs(IArchiveObject archiveObject) {
			this.ArchiveObject = archiveObject;
		}

		public IArchiveObject ArchiveObject { get; }
	}
}
