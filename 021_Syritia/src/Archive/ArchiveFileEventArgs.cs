/*
 * Event data that carries the archive file an event concerns, fixed at construction.
 */
namespace Syritia.Archive {
	using System;

	public class ArchiveFileEventArgs : EventArgs {
		public ArchiveFileEventArgs(IArchiveFile archiveFile) {
			this.ArchiveFile = archiveFile;
		}

		public IArchiveFile ArchiveFile { get; }
	}
}
