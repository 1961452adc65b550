/*
 * Maps one archive file to a database row addressed by its folder and name. Every operation runs
 * one of the archive's named stored procedures through CreateCommand, so it joins any transaction
 * the archive has open. Reads copy the whole stored value into a DbStream. Writes go through
 * UpdateFileData, which also refreshes the cached attributes. The name is cached in memory and is
 * replaced only after RenameFile has run, while the folder stays fixed for the object's lifetime.
 */
using System;
using System.IO;
using System.Data.OleDb;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
    internal class MdbArchiveFile : ArchiveFile
    {
        readonly MdbArchive archive;
        readonly string folder;
        string name;
        /// <summary>
        /// Attributes default to Normal when a constructor does not supply them. The setter only
        /// changes this cached value and writes nothing to the database.
        /// </summary>
        private FileAttributes attributes = FileAttributes.Normal;

        public override string FullName
        {
            get
            {
                return Path.Combine(folder, name);
            }
        }
        public override FileAttributes Attributes
        {
            get
            {
                return attributes;
            }
            set
            {
                attributes = value;
            }
        }
        public override IArchiveFolder Parent
        {
            get
            {
                // The parent is looked up by folder name through Root on each access rather than
                // held as a reference.
                return Root.GetFolder(folder);
            }
        }

        public override string FolderName
        {
            get
            {
                return folder;
            }
        }

        internal MdbArchiveFile(MdbArchive archive, string name, string folder)
            : base(archive)
        {
            this.archive = archive;
            this.name = name;
            this.folder = folder;
        }

        internal MdbArchiveFile(MdbArchive archive, string name, string folder, FileAttributes attributes)
            : base(archive)
        {
            this.archive = archive;
            this.name = name;
            this.folder = folder;
            this.attributes = attributes;
        }

        /// <summary>
        /// Unlike the other constructors, this one inserts the row at once through AddFile. A null
        /// array is stored as DBNull, so the file exists with no content.
        /// </summary>
        internal MdbArchiveFile(MdbArchive archive, string name, string folder, FileAttributes attributes, byte[] data)
            : base(archive)
        {
            this.archive = archive;
            this.name = name;
            this.folder = folder;
            this.attributes = attributes;

            if (data != null)
                OnCreate(data);
            else
                OnCreate(DBNull.Value);
        }

        protected override string GetName()
        {
            return name;
        }

        protected override void RenameItem(string value)
        {
            using (OleDbCommand command = archive.CreateCommand("RenameFile"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);

                command.Parameters.AddWithValue("paramNewName", value);
                command.ExecuteNonQuery();
            }
            // The cached name changes only after the command returns. If RenameFile throws, later
            // commands still address the old row.
            name = value;
        }

        protected override void RemoveItem()
        {
            using (OleDbCommand command = archive.CreateCommand("DeleteFile"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);

                command.ExecuteNonQuery();
            }
        }

        public override System.IO.Stream OpenRead()
        {
            using (OleDbCommand command = archive.CreateCommand("GetFileData"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);

                // The as cast yields null when the stored value is DBNull or no row matches. A
                // file created without data therefore hands DbStream a null buffer.
                return new DbStream(command.ExecuteScalar() as byte[], attributes);
            }
        }

        protected override void CreateItem()
        {
            OnCreate(DBNull.Value);
        }

        protected override void UpdateFileData(object data, FileAttributes fileAttributes)
        {
            using (OleDbCommand command = archive.CreateCommand("UpdateFile"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);
                command.Parameters.AddWithValue("paramAttributes", fileAttributes);

                command.Parameters.AddWithValue("paramData", data);
                command.ExecuteNonQuery();
            }

            // The cached attributes are updated only after the command has run, so the property
            // follows the stored row.
            attributes = fileAttributes;
        }

        protected override bool ExistsItem()
        {
            using (OleDbCommand command = archive.CreateCommand("FileExists"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);

                // The procedure returns a count, and any nonzero value means the file is present.
                return (int)command.ExecuteScalar() != 0;
            }
        }

        /// <summary>
        /// Shared by the data constructor and CreateItem. The data is typed as object so callers
        /// can pass either a byte array or DBNull.Value.
        /// </summary>
        private void OnCreate(object data)
        {
            using (OleDbCommand command = archive.CreateCommand("AddFile"))
            {
                command.Parameters.AddWithValue("paramName", name);
                command.Parameters.AddWithValue("paramFolder", folder);
                command.Parameters.AddWithValue("paramAttributes", attributes);

                command.Parameters.AddWithValue("paramData", data);
                command.ExecuteNonQuery();
            }
        }
    }
}
