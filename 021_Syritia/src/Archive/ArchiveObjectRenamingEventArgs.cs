/*
 * Adds to object event data the new name proposed for the archive object.
 */
namespace Syritia.Archive {
	public class ArchiveObjectRenamingEventArgs : ArchiveObjectEventArgs {
		public ArchiveObjectRenamingEventArgs(IArchiveObject archiveObject, string newName)
			: base(archiveObject) {
			NewName = newName;
		}

		public string NewName { get; }
	}
}
