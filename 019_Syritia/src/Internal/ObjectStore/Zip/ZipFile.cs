namespace Syritia.Internal.ObjectStore.Zip
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.IO.Compression;
  using System.Linq;
  using System.Text.RegularExpressions;

  /// <summary>
  /// Raised when a zip file has been written to its file.
  /// </summary>
  internal sealed class UpdatedEventArgs : EventArgs
  {
    private readonly string fileName;

    public UpdatedEventArgs(string fileName)
    {
      this.fileName = fileName;
    }

    public string FileName
    {
      get { return this.fileName; }
    }
  }

  /// <summary>
  /// A zip file whose entries are streams named like package parts ("/folder/name"). The entries
  /// are held in memory; an update writes the whole file anew when it ends, and an aborted update
  /// reads the entries back from the file.
  /// </summary>
  internal sealed class ZipFile : IZipFile
  {
    private string name;
    private FileStream stream;
    private readonly Dictionary<string, ZipEntry> entries = new Dictionary<string, ZipEntry>(StringComparer.OrdinalIgnoreCase);
    private bool changed;

    public event EventHandler Changed;

    public event EventHandler<UpdatedEventArgs> Updated;

    public ZipFile(string name, FileStream stream)
    {
      if (name == null)
        throw new ArgumentNullException("name");
      if (stream == null)
        throw new ArgumentNullException("stream");

      this.name = Path.GetFullPath(name);
      this.stream = stream;
      try
      {
        Load();
      }
      catch
      {
        stream.Dispose();
        throw;
      }
    }

    public string Name
    {
      get { return this.name; }
    }

    public bool IsWritable
    {
      get { return this.stream != null && this.stream.CanWrite; }
    }

    public bool Zip64Format
    {
      get { return false; }
    }

    /// <summary>
    /// The names of all streams, with the platform's alternative directory separator, as the
    /// archive's folders compare them.
    /// </summary>
    public IEnumerable<string> StreamNames
    {
      get { return this.entries.Keys.Select(name => name.Replace('/', Path.AltDirectorySeparatorChar)).ToList(); }
    }

    public Stream OpenStreamForRead(string streamName)
    {
      ZipEntry entry;
      if (!this.entries.TryGetValue(Normalize(streamName), out entry))
        throw new FileNotFoundException("Stream not found.", streamName);
      return new MemoryStream(entry.Data, false);
    }

    public Stream OpenStreamForWrite(string streamName)
    {
      if (!ExistsStream(streamName))
        throw new FileNotFoundException("Stream not found.", streamName);
      return new ZipStream(this, Normalize(streamName));
    }

    public Stream CreateStreamForWrite(string streamName)
    {
      if (ExistsStream(streamName))
        throw new IOException("Stream already exists.");
      Store(Normalize(streamName), new byte[0]);
      return new ZipStream(this, Normalize(streamName));
    }

    public Stream OpenOrCreateStreamForWrite(string streamName)
    {
      return new ZipStream(this, Normalize(streamName));
    }

    public void DeleteStream(string streamName)
    {
      if (this.entries.Remove(Normalize(streamName)))
        OnChanged();
    }

    public void RenameStream(string oldStreamName, string newStreamName)
    {
      string oldName = Normalize(oldStreamName);
      string newName = Normalize(newStreamName);
      ZipEntry entry;
      if (!this.entries.TryGetValue(oldName, out entry))
        throw new FileNotFoundException("Stream not found.", oldStreamName);
      if (string.Compare(oldName, newName, StringComparison.OrdinalIgnoreCase) != 0 && this.entries.ContainsKey(newName))
        throw new IOException("Stream already exists.");

      this.entries.Remove(oldName);
      this.entries[newName] = new ZipEntry(newName, entry.Data);
      OnChanged();
    }

    public bool ExistsStream(string streamName)
    {
      return this.entries.ContainsKey(Normalize(streamName));
    }

    public IEnumerable<string> GetStreamNames(string directoryName, string searchPattern)
    {
      Regex pattern = ToRegex(searchPattern);
      return GetStreamNames(directoryName).Where(s => pattern.IsMatch(s.Substring(s.LastIndexOf('/') + 1))).ToList();
    }

    public IEnumerable<string> GetStreamNames(string directoryName)
    {
      string prefix = DirectoryPrefix(directoryName);
      return this.entries.Keys
        .Where(s => s.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && s.IndexOf('/', prefix.Length) < 0)
        .ToList();
    }

    public IEnumerable<string> GetDirectories(string parentDirectory, string searchPattern)
    {
      Regex pattern = ToRegex(searchPattern);
      return GetDirectories(parentDirectory).Where(s => pattern.IsMatch(s.Substring(s.LastIndexOf('/') + 1))).ToList();
    }

    public IEnumerable<string> GetDirectories(string parentDirectory)
    {
      string prefix = DirectoryPrefix(parentDirectory);
      List<string> result = new List<string>();
      foreach (string s in this.entries.Keys)
      {
        if (!s.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
          continue;
        int end = s.IndexOf('/', prefix.Length);
        if (end < 0)
          continue;
        string directory = s.Substring(0, end);
        if (!result.Contains(directory, StringComparer.OrdinalIgnoreCase))
          result.Add(directory);
      }
      return result;
    }

    public string Extract(string streamName, string targetPath, bool overwrite)
    {
      string target = Path.Combine(targetPath, Path.GetFileName(Normalize(streamName)));
      if (File.Exists(target) && !overwrite)
        throw new IOException("File already exists.");

      using (Stream source = OpenStreamForRead(streamName))
      using (Stream destination = File.Create(target))
        source.CopyTo(destination);
      return target;
    }

    public void BeginUpdate()
    {
    }

    /// <summary>
    /// Writes all entries to the file.
    /// </summary>
    public void EndUpdate()
    {
      if (!IsWritable)
        throw new InvalidOperationException("The zip file is read-only.");

      this.stream.SetLength(0);
      Write(this.stream);
      this.stream.Flush();
      this.changed = false;

      EventHandler<UpdatedEventArgs> handler = this.Updated;
      if (handler != null)
        handler(this, new UpdatedEventArgs(this.name));
    }

    /// <summary>
    /// Drops the changes since the file was last written.
    /// </summary>
    public void AbortUpdate()
    {
      Load();
      this.changed = false;
    }

    public void Close()
    {
      Dispose();
    }

    /// <summary>
    /// Writes the entries to another file and goes on with that file.
    /// </summary>
    public void SaveAs(string fileName)
    {
      FileStream target = File.Open(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
      try
      {
        Write(target);
        target.Flush();
      }
      catch
      {
        target.Dispose();
        throw;
      }

      this.stream.Dispose();
      this.stream = target;
      this.name = Path.GetFullPath(fileName);
    }

    public void Dispose()
    {
      if (this.stream != null)
      {
        this.stream.Dispose();
        this.stream = null;
      }
    }

    internal void Store(string streamName, byte[] data)
    {
      this.entries[streamName] = new ZipEntry(streamName, data);
      OnChanged();
    }

    private void OnChanged()
    {
      this.changed = true;
      EventHandler handler = this.Changed;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    private void Load()
    {
      this.entries.Clear();
      if (this.stream.Length == 0)
        return;

      this.stream.Position = 0;
      using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(this.stream, ZipArchiveMode.Read, true))
      {
        foreach (ZipArchiveEntry entry in zip.Entries)
        {
          // Folder entries carry no data; folders follow from the names of the streams.
          if (entry.FullName.EndsWith("/", StringComparison.Ordinal))
            continue;

          using (Stream source = entry.Open())
          using (MemoryStream data = new MemoryStream())
          {
            source.CopyTo(data);
            string streamName = Normalize(entry.FullName);
            this.entries[streamName] = new ZipEntry(streamName, data.ToArray());
          }
        }
      }
    }

    private void Write(Stream target)
    {
      target.Position = 0;
      using (System.IO.Compression.ZipArchive zip = new System.IO.Compression.ZipArchive(target, ZipArchiveMode.Create, true))
      {
        foreach (ZipEntry entry in this.entries.Values)
        {
          ZipArchiveEntry zipEntry = zip.CreateEntry(entry.Name.Substring(1), CompressionLevel.Optimal);
          using (Stream destination = zipEntry.Open())
            destination.Write(entry.Data, 0, entry.Data.Length);
        }
      }
    }

    /// <summary>
    /// The name of a stream: forward slashes and one leading slash, "a\b" becomes "/a/b".
    /// </summary>
    internal static string Normalize(string streamName)
    {
      if (streamName == null)
        throw new ArgumentNullException("streamName");
      string result = streamName.Replace('\\', '/').Trim('/');
      return "/" + result;
    }

    private static string DirectoryPrefix(string directoryName)
    {
      string result = Normalize(directoryName ?? string.Empty);
      return result.EndsWith("/", StringComparison.Ordinal) ? result : result + "/";
    }

    private static Regex ToRegex(string searchPattern)
    {
      if (string.IsNullOrEmpty(searchPattern) || searchPattern == "*" || searchPattern == "*.*")
        return new Regex(".*");
      return new Regex("^" + Regex.Escape(searchPattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
    }
  }

  /// <summary>
  /// A stream of a zip file: its name and its data.
  /// </summary>
  internal sealed class ZipEntry
  {
    private readonly string name;
    private readonly byte[] data;

    public ZipEntry(string name, byte[] data)
    {
      this.name = name;
      this.data = data ?? new byte[0];
    }

    public string Name
    {
      get { return this.name; }
    }

    public byte[] Data
    {
      get { return this.data; }
    }
  }

  /// <summary>
  /// Collects what is written to a stream of a zip file and stores it in the zip file when it is
  /// closed, then raises Closed.
  /// </summary>
  internal sealed class ZipStream : MemoryStream
  {
    private ZipFile file;
    private readonly string streamName;

    public event EventHandler Closed;

    public ZipStream(ZipFile file, string streamName)
    {
      this.file = file;
      this.streamName = streamName;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.file != null)
      {
        ZipFile target = this.file;
        this.file = null;
        target.Store(this.streamName, ToArray());

        EventHandler handler = this.Closed;
        if (handler != null)
          handler(this, EventArgs.Empty);
      }
      base.Dispose(disposing);
    }
  }
}
