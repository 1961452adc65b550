/*
 * Maps a folder of an OLE DB database archive onto rows that stored queries select and change;
 * each query is named when the archive creates the command. A folder is known by its name and by
 * the full name of its parent, and its own FullName is the folder value its child rows carry.
 * Listings run a query with that full name, filter the names in memory with the SQL CE folder's
 * pattern matcher and wrap each row in a new file or folder object. The On* hooks build such
 * objects for paths that ArchiveFolder has split.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
    /// <summary>
    /// A folder of an <see cref="MdbArchive"/>: a row of the file table whose attributes are
    /// Directory, reached through the stored queries of the database file.
    /// </summary>
    public class MdbArchiveFolder : ArchiveFolder
    {
        /// <summary>
        /// The root archive, whose commands every query here uses; for the root itself it is this
        /// object.
        /// </summary>
        readonly MdbArchive archive;
        readonly string folder;
        /// <summary>
        /// Not readonly, because RenameItem replaces it once the rename query has run.
        /// </summary>
        string name;
        private FileAttributes attributes = FileAttributes.Directory;

        internal MdbArchiveFolder(MdbArchive archive, string name, string folder)
            : base(archive)
        {
            this.archive = archive;
            this.name = name;
            this.folder = folder;
        }

        /// <summary>
        /// Builds the root: archive is the object itself and name and folder are empty, so FullName
        /// is empty and top-level rows carry an empty folder.
        /// </summary>
        protected MdbArchiveFolder()
        {
            archive = (MdbArchive)this;
            name = string.Empty;
            folder = string.Empty;
        }

        public override FileAttributes Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        public override IArchiveFolder Parent
        {
            // The parent is resolved from the root; for the root, folder is empty and GetFolder
            // returns Root itself.
            get { return Root.GetFolder(folder); }
        }

        public override string FolderName
        {
            get { return folder; }
        }

        public override string FullName
        {
            // Example: folder docs and name img give docs\img; with both parts empty, the root's
            // full name is the empty string.
            get { return Path.Combine(folder, name); }
        }

        public override IList<IArchiveFile> Files
        {
            get { return GetFiles("*"); }
        }

        public override IList<IArchiveFolder> Folders
        {
            get { return GetFolders("*"); }
        }

        public override IArchiveFile[] GetFiles(string filter)
        {
            List<IArchiveFile> result = new List<IArchiveFile>();
            // The query receives this folder's full name, and the name filter runs afterwards in
            // memory. Each file takes its attributes from its row.
            foreach (KeyValuePair<string, int> row in Select("GetFiles"))
            {
                if (SqlCeArchiveFolder.Matches(row.Key, filter))
                    result.Add(new MdbArchiveFile(archive, row.Key, FullName, (FileAttributes)row.Value));
            }
            return result.ToArray();
        }

        public override IArchiveFolder[] GetFolders(string filter)
        {
            List<IArchiveFolder> result = new List<IArchiveFolder>();
            foreach (KeyValuePair<string, int> row in Select("GetFolders"))
            {
                // The attributes column of folder rows is read but not kept; each folder object
                // starts with Directory.
                if (SqlCeArchiveFolder.Matches(row.Key, filter))
                    result.Add(new MdbArchiveFolder(archive, row.Key, FullName));
            }
            return result.ToArray();
        }

        protected override string GetName()
        {
            return name;
        }

        protected override void RenameItem(string value)
        {
            using (OleDbCommand command = archive.CreateCommand("RenameFolder"))
            {
                // OLE DB binds parameters by position, not by name, so the order of these calls
                // must match the parameters of the stored query; the same holds for every command
                // here.
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);
                command.Parameters.AddWithValue("paramNewName", value);
                command.ExecuteNonQuery();
            }
            // The cached name changes only after the query has run without throwing, so a failed
            // rename leaves the object on the old name.
            name = value;
        }

        protected override void RemoveItem()
        {
            using (OleDbCommand command = archive.CreateCommand("DeleteFolder"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);
                command.ExecuteNonQuery();
            }
        }

        protected override void CreateItem()
        {
            using (OleDbCommand command = archive.CreateCommand("AddFolder"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);
                // A new folder row gets the attributes Directory, not the value of the Attributes
                // property.
                command.Parameters.AddWithValue("paramAttributes", FileAttributes.Directory);
                command.ExecuteNonQuery();
            }
        }

        protected override bool ExistsItem()
        {
            using (OleDbCommand command = archive.CreateCommand("FolderExists"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);
                // The scalar is cast to int, so the query must return a count of that type; any
                // non-zero count means the folder exists.
                return (int)command.ExecuteScalar() != 0;
            }
        }

        protected override bool OnFileExists(string fileName, string folder)
        {
            // Existence is checked through a throwaway object built for the split path.
            return new MdbArchiveFile(archive, fileName, folder).Exists;
        }

        protected override bool OnFolderExists(string folderName, string parentFolder)
        {
            return new MdbArchiveFolder(archive, folderName, parentFolder).Exists;
        }

        protected override ArchiveFile OnGetFile(string fileName, string folder)
        {
            return new MdbArchiveFile(archive, fileName, folder);
        }

        protected override ArchiveFolder OnGetFolder(string folderName, string parentFolder)
        {
            return new MdbArchiveFolder(archive, folderName, parentFolder);
        }

        protected override ArchiveFile OnCreateFile(string fileName, string folder, FileAttributes attributes, byte[] data)
        {
            // Only builds the file object with its attributes and data; ArchiveFolder.CreateFile
            // calls this inside Run.
            return new MdbArchiveFile(archive, fileName, folder, attributes, data);
        }

        protected override ArchiveFolder OnCreateFolder(string folderName, string parentFolder)
        {
            // Only builds the object; ArchiveFolder.CreateFolder adds the row when it is missing.
            return new MdbArchiveFolder(archive, folderName, parentFolder);
        }

        private List<KeyValuePair<string, int>> Select(string query)
        {
            List<KeyValuePair<string, int>> rows = new List<KeyValuePair<string, int>>();
            using (OleDbCommand command = archive.CreateCommand(query))
            {
                command.Parameters.AddWithValue("paramFolder", FullName);
                // Column 0 must be the name as a string and column 1 the attributes as an int,
                // since the reader uses typed getters.
                using (OleDbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        rows.Add(new KeyValuePair<string, int>(reader.GetString(0), reader.GetInt32(1)));
                }
            }
            return rows;
        }
    }
}
