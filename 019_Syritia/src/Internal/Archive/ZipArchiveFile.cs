/*
 * Represents one file entry of a ZIP-backed archive by its folder and name, and reads and writes
 * it as a stream of the archive's IZipFile. The full stream name is the folder and name joined
 * with Path.Combine, so every operation relies on the name field matching the stream. Writes go
 * through a ZipStream whose Closed event raises the file-change notifications inside a
 * transaction, once per opened stream.
 */
namespace Syritia.Internal.Archive
{
  using Syritia.Archive;
  using System.IO;

  internal class ZipArchiveFile : ArchiveFile
  {
    private readonly ZipArchive archive;
    private readonly string folder;
    private string name;

    public override string FullName
    {
      // Example: folder docs and name a.txt give docs, the path separator and a.txt; an empty
      // folder gives just a.txt.
      get { return Path.Combine(this.folder, this.name); }
    }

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

    private FileAttributes attributes = FileAttributes.Normal;

    /// <summary>
    /// Touches no stream, as the folder uses it to wrap entries that already exist.
    /// </summary>
    internal ZipArchiveFile(ZipArchive archive, string name, string folder)
      : base(archive)
    {
      this.archive = archive;
      this.name = name;
      this.folder = folder;
    }

    public ZipArchiveFile(ZipArchive archive, string name, string folder, FileAttributes attributes)
      : base(archive)
    {
      this.archive = archive;
      this.name = name;
      this.folder = folder;
      this.attributes = attributes;
    }

    /// <summary>
    /// Writes data into a new stream at once, so constructing the object adds the entry to the ZIP.
    /// </summary>
    public ZipArchiveFile(ZipArchive archive, string name, string folder, FileAttributes attributes, byte[] data)
      : base(archive)
    {
      this.archive = archive;
      this.name = name;
      this.folder = folder;
      this.attributes = attributes;
      this.CreateItem(data);
    }

    public override Stream OpenRead()
    {
      return this.archive.ZipFile.OpenStreamForRead(FullName);
    }

    public override Stream OpenWrite()
    {
      // The cast requires the ZIP file to return a ZipStream; the Closed subscription is what
      // reports the write.
      var workstream = (ObjectStore.Zip.ZipStream)this.archive.ZipFile.OpenOrCreateStreamForWrite(this.FullName);
      workstream.Closed += this.stream_Closed;
      return workstream;
    }

    protected override void UpdateFileData(object data, FileAttributes attributes)
    {
      throw new System.NotSupportedException();
    }

    protected override void RemoveItem()
    {
      if (this.archive.ZipFile.ExistsStream(FullName))
        this.archive.ZipFile.DeleteStream(FullName);
    }

    protected override void CreateItem()
    {
      this.CreateItem(new byte[0]);
    }

    protected override void RenameItem(string value)
    {
      // The stream is renamed under the old FullName before name changes, because FullName is
      // built from name.
      this.archive.ZipFile.RenameStream(this.FullName, Path.Combine(this.FolderName, value));
      this.name = value;
    }

    protected override bool ExistsItem()
    {
      return this.archive.ZipFile.ExistsStream(FullName);
    }

    protected override string GetName()
    {
      return this.name;
    }

    private void stream_Closed(object sender, System.EventArgs e)
    {
      OnStartTransaction();
      ((ObjectStore.Zip.ZipStream)sender).Closed -= this.stream_Closed;
      try
      {
        ChangingFile(this);
        ChangedFile(this);
        OnCommitTransaction();
      }
      catch
      {
        // Aborts the transaction and rethrows the original exception.
        OnAbortTransaction();
        throw;
      }
    }

    private void CreateItem(byte[] data)
    {
      // Null data writes an empty entry, the same as the parameterless CreateItem.
      if (data == null) 
          data = new byte[0];
      using (Stream stream = this.archive.ZipFile.CreateStreamForWrite(FullName))
      {
        stream.Write(data, 0, data.Length);
      }
    }
  }
}
