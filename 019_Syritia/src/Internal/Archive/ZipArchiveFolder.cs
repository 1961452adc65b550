/*
 * Represents a folder of a ZIP-backed archive as a parent path plus a name, and lists or changes
 * its contents through the archive's IZipFile. Files and subfolders are read lazily from stream
 * and directory names and wrapped in fresh ZipArchiveFile and ZipArchiveFolder objects on each
 * call, so no child object is cached. A folder has no stream of its own: creating one does nothing
 * and every folder is reported as existing. Removing or renaming a folder works on the streams
 * beneath it.
 */
namespace Syritia.Internal.Archive
{
  using System.Collections.Generic;
  using System.Linq;

  using Syritia.Archive;
  using Syritia.Internal.ObjectStore.Zip;
  using System.IO;

  internal class ZipArchiveFolder : ArchiveFolder
  {
    private readonly ZipArchive archive;
    private readonly string folder;
    private string name;

    public override FileAttributes Attributes
    {
      get { return this.attributes; }
      set { this.attributes = value; }
    }

    public override IArchiveFolder Parent
    {
      get { return this.Root.GetFolder(this.folder); }
    }

    public override string FolderName
    {
      get { return this.folder; }
    }

    public override string FullName
    {
      get { return Path.Combine(this.folder, this.name); }
    }

    /// <summary>
    /// Builds a new list on each access from the ZIP's current entries.
    /// </summary>
    public override IList<IArchiveFile> Files
    {
      get { return GetFiles().Cast<IArchiveFile>().ToList(); }
    }

    public override IList<IArchiveFolder> Folders
    {
      get { return GetFolders().Cast<IArchiveFolder>().ToList(); }
    }

    private FileAttributes attributes = FileAttributes.Directory;

    internal ZipArchiveFolder(ZipArchive archive, string name, string folder)
      : base(archive)
    {
      this.archive = archive;
      this.name = name;
      this.folder = folder;
    }

    /// <summary>
    /// Lets ZipArchive act as its own root folder: the empty name and parent give an empty
    /// FullName, which lists the top level. The cast throws for any other subclass.
    /// </summary>
    protected ZipArchiveFolder()
    {
      this.archive = (ZipArchive)this;
      this.name = string.Empty;
      this.folder = string.Empty;
      this.attributes = FileAttributes.Archive;
    }

    internal ZipArchiveFolder(ZipArchive archive, string name, string folder, FileAttributes attributes)
      : base(archive)
    {
      this.archive = archive;
      this.name = name;
      this.folder = folder;
      this.attributes = attributes;
    }

    public override IArchiveFolder[] GetFolders(string searchPattern)
    {
      return SelectFolders(searchPattern).ToArray();
    }

    public override IArchiveFile[] GetFiles(string searchPattern)
    {
      return SelectFiles(searchPattern).ToArray();
    }

    protected override bool OnFileExists(string fileName, string folder)
    {
      // Path.Combine with an empty folder gives just fileName, so top-level files are looked up by
      // their bare name.
      return this.archive.ZipFile.ExistsStream(Path.Combine(folder, fileName));
    }

    protected override bool OnFolderExists(string folderName, string parentFolder)
    {
      // Returns true without asking the ZIP file, so ExistsItem is true for any folder.
      return true;
    }

    protected override ArchiveFile OnGetFile(string fileName, string folder)
    {
      return new ZipArchiveFile(this.archive, fileName, folder);
    }

    protected override ArchiveFolder OnGetFolder(string folderName, string parentFolder)
    {
      return new ZipArchiveFolder(this.archive, folderName, parentFolder);
    }

    protected override ArchiveFile OnCreateFile(string fileName, string folder, FileAttributes attributes, byte[] data)
    {
      return new ZipArchiveFile(this.archive, fileName, folder, attributes, data);
    }

    protected override ArchiveFolder OnCreateFolder(string folderName, string parentFolder)
    {
      return new ZipArchiveFolder(this.archive, folderName, parentFolder);
    }

    protected override void RemoveItem()
    {
      // Files go through their public Remove, while subfolders recurse through RemoveItem
      // directly.
      foreach (var file in this.GetFiles())
        file.Remove();

      foreach (var folder in this.GetFolders())
        folder.RemoveItem();
    }

    protected override void CreateItem()
    {
    }

    protected override void RenameItem(string value)
    {
      // Backslashes are turned into forward slashes and the path is wrapped in slashes, and only
      // stream names beginning with that filter are renamed, compared ignoring case.
      var oldPath = this.FullName.Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      var oldFilter = Path.AltDirectorySeparatorChar + oldPath + Path.AltDirectorySeparatorChar;
      // ToList takes a snapshot first, so the loop never enumerates names it is changing.
      var streamNames = this.archive.ZipFile.StreamNames
                                            .Where(streamName => streamName.StartsWith(oldFilter, System.StringComparison.OrdinalIgnoreCase))
                                            .ToList();

      var newPath = Path.Combine(this.FolderName, value).Replace(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      // Keeps the last slash of the filter. Example: renaming folder b inside a to c gives the
      // filter /a/b/ (5 chars) and prefixLength 4, so stream /a/b/x.txt keeps /x.txt and becomes
      // a/c/x.txt.
      var prefixLength = oldFilter.Length - 1;

      foreach (string oldStreamName in streamNames)
        this.archive.ZipFile.RenameStream(oldStreamName, newPath + oldStreamName.Substring(prefixLength));

      // Updated last, after all streams have moved, because FullName above was built from the old
      // name.
      this.name = value;
    }

    protected override bool ExistsItem()
    {
      return OnFolderExists(this.Name, this.FolderName);
    }

    protected override string GetName()
    {
      return this.name;
    }

    private IEnumerable<ZipArchiveFile> GetFiles()
    {
      foreach (var name in this.archive.ZipFile.GetStreamNames(this.FullName))
      {
        // Names ending in a forward slash are directory entries and are skipped.
        if (!name.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
          yield return new ZipArchiveFile(this.archive, Path.GetFileName(name), Path.GetDirectoryName(name));
      }
    }

    private IEnumerable<ZipArchiveFile> SelectFiles(string searchPattern)
    {
      foreach (var name in this.archive.ZipFile.GetStreamNames(this.FullName, searchPattern))
        yield return new ZipArchiveFile(this.archive, Path.GetFileName(name), Path.GetDirectoryName(name));
    }

    private IEnumerable<ZipArchiveFolder> GetFolders()
    {
      // Each directory path is split into its last segment and its parent, matching the name and
      // folder fields.
      foreach (var name in this.archive.ZipFile.GetDirectories(this.FullName))
        yield return new ZipArchiveFolder(this.archive, Path.GetFileName(name), Path.GetDirectoryName(name));
    }

    private IEnumerable<ZipArchiveFolder> SelectFolders(string searchPattern)
    {
      foreach (var name in this.archive.ZipFile.GetDirectories(this.FullName, searchPattern))
        yield return new ZipArchiveFolder(this.archive, Path.GetFileName(name), Path.GetDirectoryName(name));
    }
  }
}
