/*
 * Holds the SubArchive that a wrapped file or folder belongs to and exposes it both typed as
 * SubArchive and, through IArchiveObject, as IArchive. It also declares the members each wrapper
 * implements.
 */
using System.IO;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
	/// <summary>
	/// Archive object, sub archive object base class.
	/// </summary>
	abstract class SubArchiveObject : IArchiveObject
    {
        private SubArchive archive;

        #region IArchiveObject Members
        public SubArchive Archive
        {
            get
            {
                return archive;
            }
        }

        IArchive IArchiveObject.Archive
        {
            get
            {
                return archive;
            }
        }

        public abstract IArchiveFolder Parent { get; }
        
        public abstract string Name { get; set; }
        
        public abstract string FolderName { get; }
		
        public abstract string FullName { get; }
		
        public abstract FileAttributes Attributes { get; set; }
        
        public abstract bool Exists { get; }
		
        public abstract void Remove();

        public abstract void Create();

        public abstract ArchiveStatistic Statistic();

        #endregion

        /// <summary>
        /// Used when the object is the sub archive itself: casting this makes Archive
        /// self-referential, and a subclass that is not a SubArchive throws InvalidCastException
        /// here.
        /// </summary>
        protected SubArchiveObject()
        {
            archive = (SubArchive)this;
        }

        protected SubArchiveObject(SubArchive archive)
        {
            this.archive = archive;
        }
    }
}
