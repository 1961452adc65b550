/*
 * Holds what is needed to restore one external file object: its Guid, a data type, a path to
 * update, a path to delete and a read-only flag. All five values are set by a constructor and are
 * only read afterwards, so an instance does not change once built. Clone copies each field into a
 * new instance through the private copy constructor.
 */
using System;

namespace Syritia.Internal.ObjectStore.Data.ExternalData {

    [Serializable]
    public class FileObjectRestoreInfo : IFileObjectRestoreInfo, ICloneable {

        private Guid fileObjectGuid;
        private DataTypes dataType;
        private string pathToUpdate;
        private string pathToDelete;
        private bool isReadOnly;


        /// <summary>
        /// Leaves every field at its default value, so the paths are null and IsReadOnly is false.
        /// </summary>
        public FileObjectRestoreInfo() {
        }

        private FileObjectRestoreInfo(FileObjectRestoreInfo original) {
            this.fileObjectGuid = original.fileObjectGuid;
            this.dataType = original.dataType;
            this.pathToUpdate = original.pathToUpdate;
            this.pathToDelete = original.pathToDelete;
            this.isReadOnly = original.isReadOnly;
        }

        public FileObjectRestoreInfo(Guid fileObjectGuid, DataTypes dataType, string pathToUpdate, string pathToDelete, bool isReadOnly) {
            this.fileObjectGuid = fileObjectGuid;
            this.dataType = dataType;
            this.pathToUpdate = pathToUpdate;
            this.pathToDelete = pathToDelete;
            this.isReadOnly = isReadOnly;
        }


        public Guid FileObjectGuid {
            get { return fileObjectGuid; }
        }

        public DataTypes DataType {
            get { return dataType; }
        }

        /// <summary>
        /// Returns the same field as PathToUpdate; the two properties cannot differ.
        /// </summary>
        public string WorkingPath {
            get { return pathToUpdate; }
        }

        public string PathToUpdate {
            get { return pathToUpdate; }
        }

        public string PathToDelete {
            get { return pathToDelete; }
        }

        public bool IsReadOnly {
            get { return isReadOnly; }
        }


        public object Clone() {
            return new FileObjectRestoreInfo(this);
        }

    }

}
