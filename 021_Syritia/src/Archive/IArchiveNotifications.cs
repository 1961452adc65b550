/*
 * Declares paired before-and-after events for removing, creating and renaming archive objects and
 * for changing an archive file; rename events also carry the new or old name.
 */
namespace Syritia.Archive {
	using System;

	public interface IArchiveNotifications {
		event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoving;

		event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoved;

		event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreating;

		event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreated;

		event EventHandler<ArchiveObjectRenamingEventArgs> ArchiveObjectRenaming;

		event EventHandler<ArchiveObjectRenamedEventArgs> ArchiveObjectRenamed;

		event EventHandler<ArchiveFileEventArgs> ArchiveFileChanging;

		event EventHandler<ArchiveFileEventArgs> ArchiveFileChanged;
	}
}
