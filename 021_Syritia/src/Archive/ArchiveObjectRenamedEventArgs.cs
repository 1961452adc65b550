/*
 * Adds to object event data the name the object had before renaming.
 */
namespace Syritia.Archive {
	public class ArchiveObjectRenamedEventArgs : ArchiveObjectEventArgs {
		public ArchiveObjectRenamedEventArgs(IArchiveObject archiveObject, string oldName)
			: base(archiveObject) {
			OldName = oldName;
		}

		public string OldName { get; }
	}
}
