/*
 * Backup settings for an archive: whether backups are made and in which directory.
 */
namespace Syritia.Internal.Archive
{
  internal interface IArchiveBackup
  {
    bool BackupEnabled { get; set; }
    string BackupDirectory { get; set; }
  }
}
