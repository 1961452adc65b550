/*
 * Presents one folder of an existing archive as a standalone archive whose root is that folder.
 * The constructor subscribes to the inner archive's object and file notifications. Each handler
 * drops objects outside the wrapped folder, wraps the rest in SubArchiveFile or SubArchiveFolder
 * tied to this instance, and re-raises them with this instance as sender. Reload, Recover and
 * StateChanged subscriptions, state queries and update brackets go straight to the inner archive,
 * while operations on the archive as a whole throw NotSupportedException. Dispose detaches the
 * handlers the constructor attached; without it the inner archive's events keep referencing this
 * instance.
 */
using System;
using System.ComponentModel;
using Syritia.Archive;

namespace Syritia.Internal.Archive
{
    class SubArchive : SubArchiveFolder, IArchive, IArchiveNotifications
    {
        /// <summary>
        /// Inner archive cast to IArchiveNotifications in the constructor. It is null when the
        /// inner archive lacks that interface, and then none of the eight events below is raised,
        /// since only the OnInner handlers raise them.
        /// </summary>
        readonly IArchiveNotifications notificationsArchive;

		#region IArchive Members

        /// <summary>
        /// Field-like events raised only by the OnInner handlers below, each carrying a wrapper
        /// object instead of the inner archive's own object.
        /// </summary>
        public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoving;

        public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectRemoved;

        public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreating;

        public event EventHandler<ArchiveObjectEventArgs> ArchiveObjectCreated;

        public event EventHandler<ArchiveObjectRenamingEventArgs> ArchiveObjectRenaming;

        public event EventHandler<ArchiveObjectRenamedEventArgs> ArchiveObjectRenamed;

        public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanging;

        public event EventHandler<ArchiveFileEventArgs> ArchiveFileChanged;

        /// <summary>
        /// Subscriptions pass straight through to the inner archive's event, so handlers receive
        /// whatever sender the inner archive passes, not this instance.
        /// </summary>
        public event EventHandler Reload
        {
            add { innerFolder.Archive.Reload += value; }
            remove { innerFolder.Archive.Reload -= value; }
        }

        public event CancelEventHandler Recover
        {
            add { innerFolder.Archive.Recover += value; }
            remove { innerFolder.Archive.Recover -= value; }
        }

        public event EventHandler StateChanged
        {
            add { innerFolder.Archive.StateChanged += value; }
            remove { innerFolder.Archive.StateChanged -= value; }
        }

        public bool IsOpen
        {
            get { return innerFolder != null && innerFolder.Archive.IsOpen; }
        }

        public bool Changed
        {
			get { return innerFolder.Archive.Changed; }
        }

        public bool ReadOnly
        {
            get { return innerFolder != null && innerFolder.Archive.ReadOnly; }
        }

        public bool IsSubArchive
		{
			get { return true; }
		}

        public string DataSource
        {
			get { return innerFolder != null ? innerFolder.Archive.DataSource : null; }
        }

        public bool SupportsCompression
        {
            get { return innerFolder != null && innerFolder.Archive.SupportsCompression; }
        }

		/// <summary>
		/// Sums the file and folder counts from the wrapped folder's Statistic; a statistic of 3
		/// files and 2 folders gives 5.
		/// </summary>
		public int Count
		{
            get { ArchiveStatistic stat = innerFolder.Statistic(); return stat.Files + stat.Folders; }
		}

        /// <summary>
        /// As the root of the sub archive it has no parent, which lets SubArchiveFolder.Parent hand
        /// back this instance for entries directly inside the wrapped folder.
        /// </summary>
        public override IArchiveFolder Parent
		{
			get { return null; }
		}

        /// <summary>
        /// The root's name and full name are empty, so Path.Combine with a top-level child's name
        /// yields the bare name and keeps every path relative to the wrapped folder; renaming the
        /// root is refused.
        /// </summary>
        public override string Name
		{
			get { return string.Empty; }
			set { throw new InvalidOperationException(); } 
		}

        public override string FullName
		{
			get { return string.Empty; }
		}
                
		/// <summary>
		/// Update bracketing applies to the whole inner archive, not only to the wrapped folder.
		/// </summary>
		public void BeginUpdate()
		{
			innerFolder.Archive.BeginUpdate();
		}

		public void EndUpdate()
		{
			innerFolder.Archive.EndUpdate();
		}

        public void AbortUpdate()
        {
            innerFolder.Archive.AbortUpdate();
        }

        /// <summary>
        /// Creating, opening, reopening, closing and compacting all throw NotSupportedException;
        /// these have to go through the inner archive itself.
        /// </summary>
        public void Create(string dataSource)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        public void Open(string dataSource, System.IO.FileAccess access)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        public void Reopen(string dataSource)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        public void Close()
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        public void Compact(string dataSource)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        /// <summary>
        /// Delegates to the wrapped folder's Copy with overwrite set to false, so existing entries
        /// in destination are handled by that method's non-overwrite rules.
        /// </summary>
        public void Copy(IArchive destination)
		{
			innerFolder.Copy(destination, false);
		}

        public void Rename(string dataSource, string newName)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        public void Delete()
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        public void Delete(string dataSource)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        /// <summary>
        /// Removes each file and then each folder that the wrapped folder lists, working on the
        /// inner archive's objects; the wrapped folder itself remains.
        /// </summary>
        public void Clear()
        {
            foreach (IArchiveFile file in innerFolder.Files)
            {
                file.Remove();
            }
            foreach (IArchiveFolder folder in innerFolder.Folders)
            {
                folder.Remove();
            }
        }

        public void Export(string filename)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        public void Import(string filename)
        {
            throw new NotSupportedException("Not supported for a sub archive.");
        }

        /// <summary>
        /// Nesting a sub archive inside a sub archive is refused.
        /// </summary>
        public IArchive CreateSubArchive(IArchiveFolder root)
		{
            throw new NotSupportedException("Not supported for a sub archive.");
        }
        #endregion

        /// <summary>
        /// The protected base constructor leaves Archive referring to this instance, so every
        /// wrapper the handlers create belongs to this sub archive. Handlers are attached only when
        /// the inner archive offers IArchiveNotifications.
        /// </summary>
        public SubArchive(IArchiveFolder folder)
            : base(folder)
		{
            notificationsArchive = innerFolder.Archive as IArchiveNotifications;

			if (notificationsArchive != null)
			{
				notificationsArchive.ArchiveObjectRemoving += OnInnerArchiveObjectRemoving;
				notificationsArchive.ArchiveObjectRemoved += OnInnerArchiveObjectRemoved;
				notificationsArchive.ArchiveObjectCreating += OnInnerArchiveObjectCreating;
                notificationsArchive.ArchiveObjectCreated += OnInnerArchiveObjectCreated;
				notificationsArchive.ArchiveObjectRenaming += OnInnerArchiveObjectRenaming;
                notificationsArchive.ArchiveObjectRenamed += OnInnerArchiveObjectRenamed;
                notificationsArchive.ArchiveFileChanging += OnInnerArchiveFileChanging;
                notificationsArchive.ArchiveFileChanged += OnInnerArchiveFileChanged;
            }
        }        

        /// <summary>
        /// Detaches the same eight handlers the constructor attached; it returns at once when no
        /// handlers were attached.
        /// </summary>
        public void Dispose()
        {
            if (notificationsArchive == null) return;
			
			notificationsArchive.ArchiveObjectRemoving -= OnInnerArchiveObjectRemoving;
			notificationsArchive.ArchiveObjectRemoved -= OnInnerArchiveObjectRemoved;
			notificationsArchive.ArchiveObjectCreating -= OnInnerArchiveObjectCreating;
            notificationsArchive.ArchiveObjectCreated -= OnInnerArchiveObjectCreated;
			notificationsArchive.ArchiveObjectRenaming -= OnInnerArchiveObjectRenaming;
			notificationsArchive.ArchiveObjectRenamed -= OnInnerArchiveObjectRenamed;
			notificationsArchive.ArchiveFileChanging -= OnInnerArchiveFileChanging;
			notificationsArchive.ArchiveFileChanged -= OnInnerArchiveFileChanged;
		}

        /// <summary>
        /// Full name of the wrapped folder inside the inner archive;
        /// SubArchiveFolder.GetAbsolutePath prefixes it to sub-relative paths before querying the
        /// inner archive.
        /// </summary>
        internal string AbsolutePath
        {
            get
            {
                return innerFolder.FullName;
            }
        }

        #region events
        void OnInnerArchiveObjectRemoving(object sender, ArchiveObjectEventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on one snapshot;
            // with no subscribers, the ancestry walk and wrapper allocation are skipped.
            EventHandler<ArchiveObjectEventArgs> handler = ArchiveObjectRemoving;
            // With wrapped folder "Data\Docs", an event for "Data\Other\x.txt" fails IsChild and
            // is dropped.
            if (handler == null || !IsChild(e.ArchiveObject))
                return;

            IArchiveObject subArchiveObject;
            // The wrapped folder itself passes IsChild, so events about it are forwarded as a new
            // SubArchiveFolder around it, not as this instance.
            if (TryGetSubArchiveObject(e.ArchiveObject, out subArchiveObject))
            {
                handler(this, new ArchiveObjectEventArgs(subArchiveObject));
            }
        }

        void OnInnerArchiveObjectRemoved(object sender, ArchiveObjectEventArgs e)
        {
            EventHandler<ArchiveObjectEventArgs> handler = ArchiveObjectRemoved;
            if (handler == null || !IsChild(e.ArchiveObject))
                return;

            IArchiveObject subArchiveObject;
            if (TryGetSubArchiveObject(e.ArchiveObject, out subArchiveObject))
            {
                handler(this, new ArchiveObjectEventArgs(subArchiveObject));
            }
        }

        void OnInnerArchiveObjectCreating(object sender, ArchiveObjectEventArgs e)
        {
            EventHandler<ArchiveObjectEventArgs> handler = ArchiveObjectCreating;
            if (handler == null || !IsChild(e.ArchiveObject))
                return;

            IArchiveObject subArchiveObject;
            if (TryGetSubArchiveObject(e.ArchiveObject, out subArchiveObject))
            {
                handler(this, new ArchiveObjectEventArgs(subArchiveObject));
            }
        }

        void OnInnerArchiveObjectCreated(object sender, ArchiveObjectEventArgs e)
        {
            EventHandler<ArchiveObjectEventArgs> handler = ArchiveObjectCreated;
            if (handler == null || !IsChild(e.ArchiveObject))
                return;

            IArchiveObject subArchiveObject;
            if (TryGetSubArchiveObject(e.ArchiveObject, out subArchiveObject))
            {
                handler(this, new ArchiveObjectEventArgs(subArchiveObject));
            }
        }

        void OnInnerArchiveObjectRenaming(object sender, ArchiveObjectRenamingEventArgs e)
        {
            EventHandler<ArchiveObjectRenamingEventArgs> handler = ArchiveObjectRenaming;
            if (handler == null || !IsChild(e.ArchiveObject))
                return;

            IArchiveObject subArchiveObject;
            if (TryGetSubArchiveObject(e.ArchiveObject, out subArchiveObject))
            {
                // Only the object is wrapped; NewName passes through unchanged.
                handler(this, new ArchiveObjectRenamingEventArgs(subArchiveObject, e.NewName));
            }
        }

        void OnInnerArchiveObjectRenamed(object sender, ArchiveObjectRenamedEventArgs e)
        {
            EventHandler<ArchiveObjectRenamedEventArgs> handler = ArchiveObjectRenamed;
            if (handler == null || !IsChild(e.ArchiveObject))
                return;

            IArchiveObject subArchiveObject;
            if (TryGetSubArchiveObject(e.ArchiveObject, out subArchiveObject))
            {
                // Only the object is wrapped; OldName passes through as the inner archive gave it.
                handler(this, new ArchiveObjectRenamedEventArgs(subArchiveObject, e.OldName));
            }
        }

        void OnInnerArchiveFileChanging(object sender, ArchiveFileEventArgs e)
        {
            EventHandler<ArchiveFileEventArgs> handler = ArchiveFileChanging;
            if (handler == null || !IsChild(e.ArchiveFile))
                return;

            // The argument is already a file, so it is wrapped directly without going through
            // TryGetSubArchiveObject.
            handler(this, new ArchiveFileEventArgs(new SubArchiveFile(Archive, e.ArchiveFile)));
        }

        void OnInnerArchiveFileChanged(object sender, ArchiveFileEventArgs e)
        {
            EventHandler<ArchiveFileEventArgs> handler = ArchiveFileChanged;
            if (handler == null || !IsChild(e.ArchiveFile))
                return;

            handler(this, new ArchiveFileEventArgs(new SubArchiveFile(Archive, e.ArchiveFile)));
        }

        /// <summary>
        /// Walks up the parent chain, comparing full names with case ignored. A sibling whose name
        /// begins with the same text, such as "Docs2" next to "Docs", does not count as a child;
        /// the wrapped folder itself does.
        /// </summary>
        bool IsChild(IArchiveObject archiveObject)
        {
            // For "Data\Docs\Img\a.png" under wrapped folder "Data\Docs", the third step matches;
            // the loop stops when a Parent is null, so cost grows with the object's depth.
            for (IArchiveObject current = archiveObject; current != null; current = current.Parent)
            {
                if (string.Equals(current.FullName, innerFolder.FullName, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tests IArchiveFile before IArchiveFolder, so an object implementing both is wrapped as a
        /// file. Each call creates a new wrapper, so two events about the same inner object carry
        /// distinct instances.
        /// </summary>
        bool TryGetSubArchiveObject(IArchiveObject archiveObject, out IArchiveObject subArchiveObject)
        {
            IArchiveFile archiveFile = archiveObject as IArchiveFile;
            if (archiveFile != null)
            {
                subArchiveObject = new SubArchiveFile(Archive, archiveFile);
                return true;
            }

            IArchiveFolder archiveFolder = archiveObject as IArchiveFolder;
            if (archiveFolder != null)
            {
                subArchiveObject = new SubArchiveFolder(Archive, archiveFolder);
                return true;
            }            

            subArchiveObject = null;
            return false;
        }
        #endregion events
    }
}
