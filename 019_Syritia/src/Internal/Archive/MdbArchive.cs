using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using System.Data.OleDb;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
    /// <summary>
    /// Represents a MDB database extended by a specific table structure that defines an abstract file system.
    /// </summary>
    /// <remarks>This type is obsolete.</remarks>
    [Obsolete("Instead, use the class Syritia.Internal.Archive.SqlCeArchive")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MdbArchive : MdbArchiveFolder, IArchive, IArchiveNotifications, IArchiveBackup
    {
        private OleDbConnection connection;
        private OleDbTransaction transaction;
        private int updateDepth;
        private bool backup;
        private bool readOnly;
        private bool disposed;
        private int stateChangedCounter;
        private bool backupEnabled;
        private string backupDirectory;

        private const string connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=""{0}""{1}";

        /// <summary>
        /// Occurs before an object is removed from the archive.
        /// </summary>
        public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoving;
        /// <summary>
        /// Occurs after an object is removed from the archive.
        /// </summary>
        public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoved;
        /// <summary>
        /// Occurs before an object is added to the archive.
        /// </summary>
        public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreating;
        /// <summary>
        /// Occurs after an object is added to the archive.
        /// </summary>
        public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreated;
        /// <summary>
        /// Occurs before an object of the archive was renamed.
        /// </summary>
        public event EventHandler<ArchiveObjectRenamingEventArgs> ArchiveObjectRenaming;
        /// <summary>
        /// Occurs after an object of the archive was renamed.
        /// </summary>
        public event EventHandler<ArchiveObjectRenamedEventArgs> ArchiveObjectRenamed;
        /// <summary>
        /// Occurs before a file will be changed.
        /// </summary>
        public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanging;
        /// <summary>
        /// Occurs after a file has been changed.
        /// </summary>
        public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanged;
        /// <summary>
        /// Occurs after the archive has been reloaded.
        /// </summary>
        public event EventHandler Reload;
        /// <summary>
        /// Occurs after the archive has been opened and if it need to be recovered from crash (i.e. BackupEnabled = false) before any other operations.
        /// </summary>
        public event CancelEventHandler Recover;
        /// <summary>
        /// Occurs if the state of the archive (IsChanged) has been changed.
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Gets a value indicating whether this instance is a sub archive.
        /// </summary>
        public bool IsSubArchive
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is open or not.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return connection != null && connection.State == System.Data.ConnectionState.Open;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read-only or not.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
        }

        /// <summary>
        /// Gets associated data source.
        /// </summary>
        public string DataSource
        {
            get
            {
                if (connection == null)
                    return null;
                return connection.DataSource;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance supports compression or not.
        /// </summary>
        public bool SupportsCompression
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets number of items in the file system.
        /// </summary>
        public int Count
        {
            get
            {
                using (OleDbCommand command = CreateCommand("CountFileObjects"))
                    return (int)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has been changed or not.
        /// </summary>
        public bool Changed
        {
            get
            {
                return backup;
            }
        }

        /// <summary>
        /// Gets parent folder.
        /// </summary>
        public override IArchiveFolder Parent
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Opens a new update scope.
        /// </summary>
        public void BeginUpdate()
        {
            // Only counts nesting. The backup is taken lazily by the first transaction or by
            // Import.
            updateDepth++;
        }

        /// <summary>
        /// Closes the current update scope.
        /// </summary>
        public void EndUpdate()
        {
            // Throws on an EndUpdate with no matching BeginUpdate.
            if (updateDepth == 0)
                throw new InvalidOperationException();

            updateDepth--;

            // Only the outermost scope accepts the changes: the backup is dropped and Changed
            // becomes false.
            if (updateDepth == 0 && backup)
            {
                using (OleDbCommand command = CreateCommand("ClearBackup"))
                    command.ExecuteNonQuery();

                backup = false;

                OnStateChanged();
            }
        }

        /// <summary>
        /// Aborts all update scopes and restores the file system from the backup.
        /// </summary>
        public void AbortUpdate()
        {
            // Drops all scopes, including the caller's outer ones.
            updateDepth = 0;

            if (backup)
            {
                // The backup rows may already be gone, for example after Clear.
                if (BackupExists())
                    Restore();
                backup = false;

                OnStateChanged();
            }
        }

        /// <summary>
        /// Creates an empty file system and associates it with the datasource.
        /// </summary>
        /// <param name="dataSource">Specifies the datasource.</param>
        public void Create(string dataSource)
        {
            Stream frameStream = GetType().Assembly.GetManifestResourceStream(GetType().Namespace + ".MdbArchive.mdb");

            FileInfo frameFile = new FileInfo(dataSource);
            if (!frameFile.Directory.Exists)
                frameFile.Directory.Create();

            using (Stream fileStream = frameFile.Open(FileMode.Create, FileAccess.Write))
            {
                int count;
                byte[] buffer = new byte[32768];

                // Copy frame to file
                while ((count = frameStream.Read(buffer, 0, buffer.Length)) > 0)
                    fileStream.Write(buffer, 0, count);
            }

            // Open connection
            string cs = string.Format(CultureInfo.InvariantCulture, connectionString, dataSource, string.Empty);
            connection = new OleDbConnection(cs);
            connection.Open();
            disposed = false;

            updateDepth = 0;
            // Calling functions mark the state as changed and thus force a backup
            backup = true;
            readOnly = false;
            // Start with StateChanged = 1
            stateChangedCounter = 1;
        }

        /// <summary>
        /// Opens the file system from the associated data source.
        /// </summary>
        /// <param name="dataSource">Specifies the datasource.</param>
        /// <param name="access">Read or Write</param>
        public void Open(string dataSource, FileAccess access)
        {
            if (string.IsNullOrEmpty(dataSource))
                throw new ArgumentNullException("dataSource");
            if (!File.Exists(dataSource))
                throw new FileNotFoundException();
            // Only the file name part is checked for invalid characters, not the directory.
            if (Path.GetFileName(dataSource).IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException("Contains invalid characters.", "dataSource");

            FileAttributes attributes = File.GetAttributes(dataSource);
            // Opening for ReadWrite clears the read-only attribute on disk permanently.
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly && access == FileAccess.ReadWrite)
            {
                // Remove read-only attribute
                attributes &= ~FileAttributes.ReadOnly;
                File.SetAttributes(dataSource, attributes);
            }

            // Open connection
            string cs = string.Format(CultureInfo.InvariantCulture, connectionString, dataSource, access == FileAccess.Read ? ";Mode=1" : string.Empty);
            connection = new OleDbConnection(cs);
            connection.Open();
            disposed = false;

            updateDepth = 0;
            backup = false;
            readOnly = access == FileAccess.Read;
            stateChangedCounter = 0;

            // Backup rows left in a writable file mean the last session ended without EndUpdate or
            // AbortUpdate.
            if (!readOnly && BackupExists())
            {
                // Recover from crash...
                CancelEventArgs args = new CancelEventArgs();
                if (Recover != null)
                    Recover(this, args);

                if (readOnly)
                {
                    // CancelEventHandler has changed access to write,
                    // so ignore here!
                    connection.Close();
                    string writeConnectionString = string.Format(CultureInfo.InvariantCulture, connectionString, dataSource, string.Empty);
                    connection = new OleDbConnection(writeConnectionString);
                    connection.Open();
                }

                // Cancel keeps the contents as found and drops the backup. Otherwise the file is
                // rolled back to the backup.
                if (!args.Cancel)
                    Restore();
                else
                    ClearBackup();

                if (readOnly)
                {
                    // Restore changed access to read!
                    connection.Close();
                    string readOnlyConnectionString = string.Format(CultureInfo.InvariantCulture, connectionString, dataSource, ";Mode=1");
                    connection = new OleDbConnection(readOnlyConnectionString);
                    connection.Open();
                }
            }
        }

        /// <summary>
        /// Reopens the archive with a new filename and retains the archives content.
        /// </summary>
        /// <param name="dataSource">New datasource.</param>
        public void Reopen(string dataSource)
        {
            if (string.IsNullOrEmpty(dataSource))
                throw new ArgumentNullException("dataSource");
            // The target must not exist yet and must have the same extension, compared
            // case-insensitively.
            if (File.Exists(dataSource))
                throw new IOException("File already exists.");
            if (string.Compare(Path.GetExtension(connection.DataSource), Path.GetExtension(dataSource), StringComparison.OrdinalIgnoreCase) != 0)
                throw new ArgumentException("Different extensions.");
            if (Path.GetFileName(dataSource).IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException("Contains invalid characters.", "dataSource");

            // Cloning the database file does not update the file time.
            // For this the file has be touched by OLEDB.
            using (MdbArchive archive = new MdbArchive())
            {
                archive.Create(dataSource);
                Copy(archive);
            }

            // The copy already holds the current contents, so the old file is rolled back to its
            // backup, discarding its unaccepted changes.
            if (backup && BackupExists())
                Restore();

            CloseConnection();

            // The read-only attribute of the new file decides the open mode.
            readOnly = (File.GetAttributes(dataSource) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

            // Open connection
            string cs = string.Format(CultureInfo.InvariantCulture, connectionString, dataSource, readOnly ? ";Mode=1" : string.Empty);
            connection = new OleDbConnection(cs);
            connection.Open();

            stateChangedCounter = 0;
            updateDepth = 0;
            // The new file starts unchanged. Reload is raised only after its connection is open.
            backup = false;

            OnReload();
        }

        /// <summary>
        /// Close the current file system by releasing the connection to the associated data source.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Makes a copy from this file system in the specified destination.
        /// </summary>
        /// <param name="destination">Specifies the destination file system.</param>
        public void Copy(IArchive destination)
        {
            Copy(destination, false);
        }

        /// <summary>
        /// Renames the file or directory named by the datasource parameter to the name given by the newName parameter.
        /// </summary>
        /// <param name="dataSource">An absolute or relative datasource to a file system.</param>
        /// <param name="newName">A relative datasource to a file system that describes the new file or file system name.</param>
        public void Rename(string dataSource, string newName)
        {
            if (string.IsNullOrEmpty(dataSource))
                throw new ArgumentNullException("dataSource");
            if (string.IsNullOrEmpty(newName))
                throw new ArgumentNullException("newName");
            if (!File.Exists(dataSource))
                throw new FileNotFoundException("File not found.", dataSource);

            // A rooted newName replaces the directory, as Path.Combine returns it unchanged. This
            // touches only files on disk, not this instance.
            string newFile = Path.Combine(Path.GetDirectoryName(dataSource), newName);
            if (File.Exists(newFile))
                throw new IOException("File already exists.");

            File.Move(dataSource, newFile);
        }

        /// <summary>
        /// Deletes the file and releases associated resources.
        /// </summary>
        public void Delete()
        {
            if (IsOpen)
            {
                // The data source is captured before Close, which discards the connection. Delete
                // failures are only traced.
                string dataSource = connection.DataSource;
                Close();
                try
                {
                    Delete(dataSource);
                }
                catch (Exception ex)
                {
                    Syritia.ObjectStore.Tracing.TraceError(ex, "Deleting archive failed.");
                }
            }
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="dataSource">Specifies the datasource.</param>
        public void Delete(string dataSource)
        {
            if (dataSource == null)
                throw new ArgumentNullException("dataSource");
            // The file currently open in this instance cannot be deleted.
            if (IsOpen && DataSource == dataSource)
                throw new InvalidOperationException("Archive is open.");

            // Call the program to delete the file with the help of windows.
            string fileName = Path.Combine(
                Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath),
                "JetTools.exe");
            if (File.Exists(fileName))
                Process.Start(fileName, string.Format(CultureInfo.InvariantCulture, "/Delete \"{0}\"", dataSource));
            else
                Trace.TraceError("JetTools.exe not found.");
        }

        /// <summary>
        /// Deletes all files and folders in the archive.
        /// </summary>
        public void Clear()
        {
            // Clearing the backup too means a later AbortUpdate cannot bring back the content from
            // before Clear. Both deletes commit or roll back together.
            StartTransaction();
            try
            {
                using (OleDbCommand command = CreateCommand("Clear"))
                    command.ExecuteNonQuery();
                using (OleDbCommand command = CreateCommand("ClearBackup"))
                    command.ExecuteNonQuery();
                CommitTransaction();
            }
            catch
            {
                AbortTransaction();
                throw;
            }
        }

        /// <summary>
        /// Exports all files and folders to an external file.
        /// </summary>
        /// <param name="filename">Filename of the external file.</param>
        public void Export(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            // Export never overwrites an existing file.
            if (File.Exists(filename))
                throw new ArgumentException("File already exists.", "filename");
            if (!IsOpen)
                throw new InvalidOperationException("Archive is closed.");

            using (Stream stream = File.OpenWrite(filename))
            {
                ArchiveOutputStream os = new ArchiveOutputStream(stream);

                using (OleDbCommand command = CreateCommand("SelectAll"))
                {
                    // Columns are read by position: name, folder, attributes, data. A null data
                    // column gives a null buffer.
                    OleDbDataReader reader = command.ExecuteReader();
                    try
                    {
                        while (reader.Read())
                        {
                            string name = reader.GetString(0);
                            string folder = reader.GetString(1);
                            FileAttributes attribs = (FileAttributes)reader.GetInt32(2);
                            byte[] buffer = reader.GetValue(3) as byte[];

                            os.WriteEntry(Path.Combine(folder, name), buffer, attribs);
                        }

                        // The end marker is written only after all rows were written.
                        os.WriteEndEntry();
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Imports the content of an external file.
        /// </summary>
        /// <param name="filename">Filename of the external file.</param>
        public void Import(string filename)
        {
            if (filename == null)
                throw new ArgumentNullException("filename");
            if (!File.Exists(filename))
                throw new FileNotFoundException("File not exists.", "filename");
            if (!IsOpen)
                throw new InvalidOperationException("Archive is closed.");

            using (Stream stream = File.OpenRead(filename))
            {
                try
                {
                    // Import takes its own scope and backup once the file is open. On failure,
                    // AbortUpdate discards every open scope, including the caller's, and restores
                    // the backup.
                    BeginUpdate();
                    if (!backup)
                        Backup();

                    ArchiveInputStream input = new ArchiveInputStream(stream);

                    ArchiveEntry entry;
                    // Inserts run without a transaction, so each row is written immediately; only
                    // the backup can undo them.
                    while ((entry = input.ReadEntry()) != null)
                    {
                        string name = Path.GetFileName(entry.Name);
                        string folder = Path.GetDirectoryName(entry.Name);

                        // Only an entry whose attributes are exactly Directory becomes a folder.
                        // Directory combined with other flags is stored as a file.
                        if (entry.Attributes == FileAttributes.Directory)
                        {
                            // Add folder
                            using (OleDbCommand command = CreateCommand("AddFolder"))
                            {
                                command.Parameters.AddWithValue("paramName", name);
                                command.Parameters.AddWithValue("paramFolder", folder);
                                command.Parameters.AddWithValue("paramAttributes", entry.Attributes);
                                command.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // Add file
                            using (OleDbCommand command = CreateCommand("AddFile"))
                            {
                                command.Parameters.AddWithValue("paramName", name);
                                command.Parameters.AddWithValue("paramFolder", folder);
                                command.Parameters.AddWithValue("paramAttributes", entry.Attributes);

                                byte[] content = entry.GetBuffer();
                                if (content != null)
                                    command.Parameters.AddWithValue("paramData", content);
                                else
                                    command.Parameters.AddWithValue("paramData", DBNull.Value);

                                command.ExecuteNonQuery();
                            }
                        }
                    }

                    // When nested inside a caller's scope, the backup stays until the caller's
                    // outer EndUpdate.
                    EndUpdate();
                }
                catch
                {
                    AbortUpdate();
                    throw;
                }
                finally
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Creates a sub archive across a specific folder of the current archive.
        /// </summary>
        /// <param name="root">Specifies the folder used as root for the new archive.</param>
        /// <returns>The new archive instance.</returns>
        public IArchive CreateSubArchive(IArchiveFolder root)
        {
            if (root == null)
                throw new ArgumentNullException("root");
            if (root.Archive != this)
                throw new ArgumentException("Not a folder of the current archive.", "root");
            if (!IsOpen)
                throw new InvalidOperationException("Archive is closed.");

            // A missing root is created on a writable archive. On a read-only archive the result
            // is null.
            if (!root.Exists)
            {
                if (!readOnly)
                    root.Create();
                else
                    return null;
            }

            return new SubArchive(root);
        }

        /// <summary>
        /// Compacts the specified file.
        /// </summary>
        /// <param name="dataSource">Specifies the datasource.</param>
        public void Compact(string dataSource)
        {
            // Call the program to compact the file.
            string fileName = Path.Combine(
                Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath),
                "JetTools.exe");
            if (File.Exists(fileName))
                Process.Start(fileName, string.Format(CultureInfo.InvariantCulture, "/Compact \"{0}\"", dataSource));
            else
                Trace.TraceError("JetTools.exe not found.");
        }

        #region Provider

        internal OleDbCommand CreateCommand(string name)
        {
            // The command joins the transaction active at creation time, or none if the field is
            // null. Names refer to stored queries in the database file.
            OleDbCommand command = new OleDbCommand(name, connection, transaction);
            command.CommandType = System.Data.CommandType.StoredProcedure;
            return command;
        }

        #endregion

        #region Actions
        protected override void OnStartTransaction()
        {
            // Only one transaction at a time. Nested calls throw instead of nesting.
            if (transaction != null)
                throw new InvalidOperationException("Transaction still active.");

            // Do each time!
            if (!backup)
                Backup();

            transaction = connection.BeginTransaction();
        }

        /// <summary>
        /// Must follow OnStartTransaction; the transaction field is not checked for null here.
        /// </summary>
        protected override void OnCommitTransaction()
        {
            transaction.Commit();
            transaction = null;
        }

        protected override void OnAbortTransaction()
        {
            // Tolerates being called with no active transaction.
            if (transaction != null)
            {
                transaction.Rollback();
                transaction = null;
            }
        }

        /// <summary>
        /// The root folder of the archive cannot be renamed.
        /// </summary>
        protected override void RenameItem(string value)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Events

        protected override bool ExistsItem()
        {
            // The root folder exists exactly while the connection is open.
            return IsOpen;
        }

        protected override void RemovingObject(ArchiveObject obj)
        {
            if (ArchiveObjectRemoving != null)
                ArchiveObjectRemoving(this, new ArchiveObjectEventArgs(obj));
        }

        protected override void RemovedObject(ArchiveObject obj)
        {
            if (ArchiveObjectRemoved != null)
                ArchiveObjectRemoved(this, new ArchiveObjectEventArgs(obj));
        }

        protected override void ChangingFile(ArchiveFile file)
        {
            if (ArchiveFileChanging != null)
                ArchiveFileChanging(this, new ArchiveFileEventArgs(file));
        }

        protected override void ChangedFile(ArchiveFile file)
        {
            if (ArchiveFileChanged != null)
                ArchiveFileChanged(this, new ArchiveFileEventArgs(file));
        }

        protected override void CreatingObject(ArchiveObject obj)
        {
            if (ArchiveObjectCreating != null)
                ArchiveObjectCreating(this, new ArchiveObjectEventArgs(obj));
        }

        protected override void CreatedObject(ArchiveObject obj)
        {
            if (ArchiveObjectCreated != null)
                ArchiveObjectCreated(this, new ArchiveObjectEventArgs(obj));
        }

        protected override void CreatingFile(string path)
        {
        }

        protected override void CreatingFolder(string path)
        {
        }

        protected override void RenamingObject(ArchiveObject obj, string newName)
        {
            if (ArchiveObjectRenaming != null)
                ArchiveObjectRenaming(this, new ArchiveObjectRenamingEventArgs(obj, newName));
        }

        protected override void RenamedObject(ArchiveObject obj, string oldName)
        {
            if (ArchiveObjectRenamed != null)
                ArchiveObjectRenamed(this, new ArchiveObjectRenamedEventArgs(obj, oldName));
        }

        private void OnReload()
        {
            if (Reload != null)
                Reload(this, EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether the specified backup exists.
        /// </summary>
        /// <returns>True if the backup exists, otherwise False.</returns>
        private bool BackupExists()
        {
            // Check backup
            bool bakExists;
            using (OleDbCommand command = CreateCommand("CountBackup"))
                bakExists = (int)command.ExecuteScalar() > 0;
            return bakExists;
        }

        /// <summary>
        /// Takes the in-database backup in its own committed transaction, so it survives a later
        /// rollback or crash. It throws if a transaction is active, which is why OnStartTransaction
        /// calls it before beginning its own.
        /// </summary>
        private void Backup()
        {
            if (transaction != null)
                throw new InvalidProgramException("Transaction still active.");

            transaction = connection.BeginTransaction();
            try
            {
                using (OleDbCommand command = CreateCommand("BackupArchive"))
                    command.ExecuteNonQuery();

                transaction.Commit();

                // Set only after the commit, so a failed backup leaves Changed false and the next
                // transaction tries again.
                backup = true;
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                transaction = null;
            }

            // Create an external backup
            if (backupEnabled)
                ExternalBackup();

            OnStateChanged();

            // Incremented after the external copy, so the first backup after Open writes the ".0"
            // file.
            stateChangedCounter++;
        }

        private void ExternalBackup()
        {
            // The directory defaults to the database's own directory and is kept in the field from
            // then on.
            if (string.IsNullOrEmpty(backupDirectory))
                backupDirectory = Path.GetDirectoryName(connection.DataSource);
            if (!Directory.Exists(backupDirectory))
                Directory.CreateDirectory(backupDirectory);

            // The first backup after Open keeps the state as opened, e.g. "data.mdb.0.bak". Every
            // later backup overwrites "data.mdb.1.bak". Create starts the counter at 1, so a new
            // archive never gets a ".0" file.
            string filename = Path.GetFileName(connection.DataSource) + "." + (stateChangedCounter == 0 ? 0 : 1) + ".bak";
            string backupName = Path.Combine(backupDirectory, filename);

            string dataSource = connection.DataSource;
            // Close access to the data source by disabling the connection.
            string connectionString = connection.ConnectionString;
            // The connection is closed while the file is copied and reopened with the same
            // connection string, even if the copy fails. Copy failures are only traced.
            connection.Close();
            try
            {
                File.Copy(dataSource, backupName, true);
                File.SetCreationTime(backupName, DateTime.Now);

                Syritia.ObjectStore.Tracing.TraceInformation("The backup '{0}' was successfully created.", backupName);
            }
            catch (Exception ex)
            {
                Syritia.ObjectStore.Tracing.TraceError("The backup '{0}' could not be created: {1}", backupName, ex.Message);
            }
            finally
            {
                // Re-enable the connection.
                connection = new OleDbConnection(connectionString);
                connection.Open();
            }
        }

        private void OnStateChanged()
        {
            if (StateChanged != null)
                StateChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs Clear, RestoreArchive and ClearBackup in one transaction. Live data is wiped before
        /// the backup is copied back, and the backup is cleared last, so a failure leaves the
        /// backup in place for recovery on the next Open. The backup flag is not reset here;
        /// callers reset it.
        /// </summary>
        private void Restore()
        {
            if (transaction != null)
                throw new InvalidProgramException("Transaction still active.");

            transaction = connection.BeginTransaction();
            try
            {
                using (OleDbCommand command = CreateCommand("Clear"))
                    command.ExecuteNonQuery();

                using (OleDbCommand command = CreateCommand("RestoreArchive"))
                    command.ExecuteNonQuery();

                using (OleDbCommand command = CreateCommand("ClearBackup"))
                    command.ExecuteNonQuery();

                transaction.Commit();
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            finally
            {
                transaction = null;
            }
        }

        private void ClearBackup()
        {
            using (OleDbCommand command = CreateCommand("ClearBackup"))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Closing with an unfinished update scope discards its changes: the backup is restored
        /// before the connection goes away. Any leftover transaction is rolled back after that.
        /// </summary>
        private void CloseConnection()
        {
            if (backup && BackupExists())
                // Restore from backup...
                Restore();

            if (transaction != null)
            {
                transaction.Rollback();
                transaction.Dispose();
                transaction = null;
            }
            if (connection != null)
            {
                connection.Close();
                connection.Dispose();
                connection = null;
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the connection to the associated data source.
        /// </summary>
        public void Dispose()
        {
            // The flag is set after CloseConnection, so a throw there leaves Dispose callable
            // again.
            if (!disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                disposed = true;
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Releases this instance by the garbage collector.
        /// </summary>
        ~MdbArchive()
        {
            // Nothing is released from the finalizer, since the connection object may already have
            // been finalized.
            Dispose(false);
        }

        #endregion

        #region IArchiveNotifications Members

        /// <summary>
        /// Gets or sets a value indicating whether external backups are enabled or not.
        /// </summary>
        public bool BackupEnabled
        {
            get
            {
                return backupEnabled;
            }
            set
            {
                // The value is read on each backup, so it may only change before Open or Create.
                if (IsOpen)
                    throw new InvalidOperationException("The value can only by set before the archive is opened or created.");
                backupEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the backup directory that is used to store external backup files.
        /// </summary>
        public string BackupDirectory
        {
            get
            {
                return backupDirectory;
            }
            set
            {
                if (IsOpen)
                    throw new InvalidOperationException("The value can only by set before the archive is opened or created.");
                backupDirectory = value;
            }
        }

        #endregion
    }
}
