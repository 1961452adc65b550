/*
 * Presents a ZIP file on disk as an archive whose root folder is the archive object itself, and
 * forwards folder and file changes as events. Open or Create attaches an IZipFile and subscribes
 * to its Changed event, which only sets the Changed flag; Close and Dispose detach it and dispose
 * it. BeginUpdate and EndUpdate nest by a counter. The first transaction start or rename while no
 * ZIP update is pending takes a file backup and begins one. The outermost EndUpdate commits that
 * update, raises StateChanged and clears Changed, while AbortUpdate drops all nesting at once and
 * discards the pending ZIP update.
 */
namespace Syritia.Internal.Archive
{
  using System;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using Syritia.Archive;
  using Syritia.Internal.ObjectStore.Zip;
  using Syritia.ObjectStore;

  /// <summary>
  /// Derives from ZipArchiveFolder through its protected constructor, so the archive is its own
  /// root folder with an empty name and an empty path.
  /// </summary>
  internal class ZipArchive : ZipArchiveFolder, IArchive, IArchiveBackup
  {
    /// <summary>
    /// Null while closed; IsOpen, ReadOnly, DataSource and Count all test it.
    /// </summary>
    private IZipFile zipFile;
    private bool disposed;

    private bool backupEnabled;
    private string backupDirectory;

    /// <summary>
    /// Nesting depth of BeginUpdate calls; only the EndUpdate that brings it back to zero finishes
    /// the update.
    /// </summary>
    private int reentries;
    /// <summary>
    /// True while a ZIP update begun by OnStartTransaction or RenamingObject is pending, so later
    /// transactions neither back up nor begin again.
    /// </summary>
    private bool updating;
    /// <summary>
    /// Set by the ZIP file's Changed event and cleared after StateChanged has been raised at the
    /// end of an update.
    /// </summary>
    private bool changed;
    /// <summary>
    /// Selects the backup suffix: false gives .0.bak for the first backup of this instance, and
    /// true gives .1.bak for every later one.
    /// </summary>
    private bool mainBackupDone;

    public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoving;

    public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoved;

    public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreating;

    public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreated;

    public event EventHandler<ArchiveObjectRenamingEventArgs> ArchiveObjectRenaming;

    public event EventHandler<ArchiveObjectRenamedEventArgs> ArchiveObjectRenamed;

    public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanging;

    public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanged;

    public event EventHandler Reload;

    public event CancelEventHandler Recover;

    public event EventHandler StateChanged;

    internal IZipFile ZipFile
    {
      get { return this.zipFile; }
    }

    public bool IsSubArchive
    {
      get { return false; }
    }

    public bool IsOpen
    {
      get { return this.zipFile != null; }
    }

    public bool Changed
    {
      get { return this.changed; }
    }

    public bool ReadOnly
    {
      get
      {
        return !this.IsOpen || !this.zipFile.IsWritable;
      }
    }

    public string DataSource
    {
      get
      {
        return this.IsOpen ? this.zipFile.Name : null;
      }
    }

    public bool SupportsCompression
    {
      get
      {
        return true;
      }
    }

    public bool BackupEnabled
    {
      get { return this.backupEnabled; }
      set
      {
        // Throws once a ZIP file is attached, so both backup options must be set before Open or
        // Create.
        if (this.IsOpen)
          throw new InvalidOperationException("The value can only by set before the archive is opened or created.");

        this.backupEnabled = value;
      }
    }

    public string BackupDirectory
    {
      get { return this.backupDirectory; }
      set
      {
        if (this.IsOpen)
          throw new InvalidOperationException("The value can only by set before the archive is opened or created.");

        this.backupDirectory = value;
      }
    }

    public int Count
    {
      get
      {
        // Enumerates all stream names on every call, and returns 0 when closed.
        return this.IsOpen ? this.zipFile.StreamNames.Count() : 0;
      }
    }

    public void BeginUpdate()
    {
      this.reentries++;
    }

    public void EndUpdate()
    {
      // An unmatched EndUpdate throws instead of driving the counter negative.
      if (this.reentries == 0)
        throw new InvalidOperationException();

      this.reentries--;

      if (this.reentries == 0)
      {
        // Commits the ZIP update only if a transaction actually began one; StateChanged is raised
        // either way.
        if (this.updating)
        {
          this.zipFile.EndUpdate();
          this.updating = false;
        }

        // Changed is cleared only after the event, so handlers can still see whether the ZIP file
        // changed during the update.
        this.OnStateChanged();
        this.changed = false;
      }
    }

    public void AbortUpdate()
    {
      // Discards all nesting levels at once, so any outer EndUpdate calls that follow will throw.
      this.reentries = 0;

      if (this.updating)
      {
        this.zipFile.AbortUpdate();
        this.updating = false;
      }

      this.OnStateChanged();
      this.changed = false;
    }

    public void Create(string dataSource)
    {
      // FileMode.CreateNew makes this throw if the file already exists; while the file is held
      // open for writing, others may only read it.
      this.zipFile = new Syritia.Internal.ObjectStore.Zip.ZipFile(dataSource, File.Open(dataSource, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read));
      this.disposed = false;
      this.zipFile.Changed += this.ZipFileChanged;
    }

    public void Open(string dataSource, FileAccess access)
    {
      // Read-only opens let other handles keep writing, while writable opens let others only read.
      FileShare share = (access == FileAccess.Read) ? FileShare.ReadWrite : FileShare.Read;
      this.zipFile = new Syritia.Internal.ObjectStore.Zip.ZipFile(dataSource, File.Open(dataSource, FileMode.Open, access, share));
      this.disposed = false;
      this.zipFile.Changed += this.ZipFileChanged;
    }

    public void Reopen(string dataSource)
    {
      // Writes the open ZIP to dataSource only when the name differs, compared ignoring case;
      // under the same name nothing happens.
      if (!this.zipFile.Name.Equals(dataSource, StringComparison.OrdinalIgnoreCase))
      {
        this.zipFile.SaveAs(dataSource);
      }
    }

    public void Close()
    {
      this.Dispose();
    }

    public void Compact(string dataSource)
    {
    }

    public void Copy(IArchive destination)
    {
      this.Copy(destination, false);
    }

    public void Rename(string dataSource, string newName)
    {
      // Works on any file path, not on the open archive. The new name stays in the same directory,
      // and an existing target throws before anything is moved.
      if (!File.Exists(dataSource))
        throw new FileNotFoundException("File not found.", dataSource);

      {
        string destination = Path.Combine(Path.GetDirectoryName(dataSource), newName);
        if (File.Exists(destination))
          throw new IOException("File already exists.");

        File.Move(dataSource, destination);
      }
    }

    public void Delete()
    {
      if (this.IsOpen)
      {
        // The name is kept before Close, because Close sets zipFile to null; closing first also
        // releases the file handle before the delete.
        string fileName = this.zipFile.Name;
        this.Close();

        try
        {
          this.Delete(fileName);
        }
        catch (Exception ex)
        {
          Tracing.TraceError(ex, "Deleting archive failed.");
        }
      }
    }

    public void Delete(string dataSource)
    {
      try
      {
        // Any exception is swallowed and only traced.
        File.Delete(dataSource);
      }
      catch
      {
        Tracing.TraceError("Couldn't delete Archive '{0}'.", dataSource);
      }
    }

    public void Clear()
    {
      throw new NotSupportedException();
    }

    public void Export(string fileName)
    {
      throw new NotSupportedException();
    }

    public void Import(string fileName)
    {
      throw new NotSupportedException();
    }

    public IArchive CreateSubArchive(IArchiveFolder root)
    {
      if (root == null)
        throw new ArgumentNullException("root");

      if (root.Archive != this)
        throw new ArgumentException("Not a folder of the current archive.", "root");

      if (!this.IsOpen)
        throw new InvalidOperationException("Archive is closed.");

      // A missing root folder is created when the ZIP is writable; on a read-only ZIP the result
      // is null instead of a sub-archive.
      if (!root.Exists)
      {
        if (this.zipFile.IsWritable)
          root.Create();
        else
          return null;
      }

      return new SubArchive(root);
    }

    public void Dispose()
    {
      // Guarded by disposed, so repeated Dispose or Close calls do nothing; Open and Create reset
      // the guard.
      if (!this.disposed)
      {
        this.Dispose(true);
        GC.SuppressFinalize(this);
        this.disposed = true;
      }
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.zipFile != null)
        {
          // Unsubscribes before disposing, so the discarded ZIP file keeps no reference to this
          // archive; setting null then marks the archive closed for IsOpen.
          this.zipFile.Changed -= this.ZipFileChanged;
          this.zipFile.Dispose();
          this.zipFile = null;
        }
      }
    }

    ~ZipArchive()
    {
      // Passes false, for which Dispose(bool) does nothing; managed state is only released through
      // Dispose.
      this.Dispose(false);
    }

    protected override void OnStartTransaction()
    {
      // The backup runs before BeginUpdate, so it copies the file as it was before this update.
      if (!this.updating)
      {
        this.Backup();
        this.zipFile.BeginUpdate();
        this.updating = true;
      }
    }

    protected override void OnCommitTransaction()
    {
    }

    protected override void OnAbortTransaction()
    {
    }

    protected override void RemovingObject(ArchiveObject obj)
    {
        this.ArchiveObjectRemoving?.Invoke(this, new ArchiveObjectEventArgs(obj));
    }

    protected override void RemovedObject(ArchiveObject obj)
    {
        this.ArchiveObjectRemoved?.Invoke(this, new ArchiveObjectEventArgs(obj));
    }

    protected override void ChangingFile(ArchiveFile file)
    {
        this.ArchiveFileChanging?.Invoke(this, new ArchiveFileEventArgs(file));
    }

    protected override void ChangedFile(ArchiveFile file)
    {
        this.ArchiveFileChanged?.Invoke(this, new ArchiveFileEventArgs(file));
    }

    protected override void CreatingObject(ArchiveObject obj)
    {
        this.ArchiveObjectCreating?.Invoke(this, new ArchiveObjectEventArgs(obj));
    }

    protected override void CreatedObject(ArchiveObject obj)
    {
        this.ArchiveObjectCreated?.Invoke(this, new ArchiveObjectEventArgs(obj));
    }

    protected override void CreatingFile(string path)
    {
    }

    protected override void CreatingFolder(string path)
    {
    }

    protected override void RenamingObject(ArchiveObject obj, string newName)
    {
      // A rename begins a ZIP update the same way as OnStartTransaction, so even a rename outside
      // a transaction is backed up first and stays pending until EndUpdate or AbortUpdate.
      if (!this.updating)
      {
        this.Backup();
        this.zipFile.BeginUpdate();
        this.updating = true;
      }

      this.ArchiveObjectRenaming?.Invoke(this, 
          new ArchiveObjectRenamingEventArgs(obj, newName));
    }

    protected override void RenamedObject(ArchiveObject obj, string oldName)
    {
        this.ArchiveObjectRenamed?.Invoke(this, new ArchiveObjectRenamedEventArgs(obj, oldName));
    }

    private void Backup()
    {
      if (this.BackupEnabled)
      {
        // An empty backup directory defaults to the archive's own folder, and that value is kept
        // for later backups.
        if (string.IsNullOrEmpty(this.backupDirectory))
          this.backupDirectory = Path.GetDirectoryName(this.zipFile.Name);

        if (!Directory.Exists(this.backupDirectory))
          Directory.CreateDirectory(this.backupDirectory);

        // For an archive named data.zip the first backup is data.zip.0.bak and every later one
        // overwrites data.zip.1.bak, so the .0 copy keeps the earliest state.
        string backupName = Path.GetFileName(this.zipFile.Name) + "." + (this.mainBackupDone ? 1 : 0) + ".bak";
        string backupPath = Path.Combine(this.backupDirectory, backupName);

        try
        {
          // The copy overwrites any existing file; a failed copy is only traced, and the update
          // goes on without a backup.
          File.Copy(this.zipFile.Name, backupPath, true);
          File.SetCreationTime(backupPath, DateTime.Now);
          Tracing.TraceInformation("The backup '{0}' was successfully created.", backupPath);
        }
        catch (Exception ex)
        {
          Tracing.TraceError("The backup '{0}' could not be created: {1}", backupPath, ex.Message);
        }

        // Set even when the copy failed, so the .0 name is tried only once per instance.
        this.mainBackupDone = true;
      }
    }

    private void ZipFileChanged(object sender, EventArgs e)
    {
      this.changed = true;
    }

    private void OnStateChanged()
    {
      if (this.StateChanged != null) 
          this.StateChanged(this, EventArgs.Empty);
    }

    private void OnReload()
    {
      if (this.Reload != null) 
          this.Reload(this, EventArgs.Empty);
    }

    private bool OnRecover()
    {
      var ce = new CancelEventArgs();

      if (this.Recover != null)
        this.Recover(this, ce);

      return ce.Cancel;
    }
  }
}
