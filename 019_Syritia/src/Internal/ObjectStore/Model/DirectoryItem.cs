/*
 * Holds the integer id of a directory stored in the file repository of the parent's root
 * container. It also provides the static helpers that model objects use to clone, persist,
 * serialize and replace such a reference. The repository is looked up through
 * parent.Root.Container on every access, so the parent must belong to a root that has a container
 * whenever data is added, named, resolved or removed. Field persistence stores only the id, while
 * runtime serialization stores the archive data source and the folder path.
 */
using Syritia.Archive;
using Syritia.Internal.ObjectStore.Data;
using System;
using System.IO;
using System.Runtime.Serialization;

namespace Syritia.Internal.ObjectStore.Model
{
    public class DirectoryItem
    {
        private AutomationObject parent;
        private int directoryId;

        public AutomationObject Parent
        {
            get
            {
                return parent;
            }
        }

        private IFileRepository FileRepository
        {
            get
            {
                // Resolved on every access instead of cached, so it follows the root's current
                // container.
                return parent.Root.Container.FileRepository;
            }
        }

        public DirectoryItem(AutomationObject parent)
        {
            this.parent = parent;
        }

        public DirectoryItem(AutomationObject parent, int directoryId)
        {
            this.parent = parent;
            this.directoryId = directoryId;
        }

        public DirectoryItem(AutomationObject parent, DirectoryInfo dir)
        {
            this.parent = parent;
            // Adds the directory to the repository right away and keeps the id that is returned.
            this.directoryId = this.FileRepository.Add(dir);
        }

        public DirectoryItem(DirectoryItem original, AutomationObject parent)
        {
            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            this.parent = parent;
            // Shares the original's id rather than duplicating the stored data, so removing one
            // copy's data affects both.
            this.directoryId = original.directoryId;
        }

        public override string ToString()
        {
            return this.FileRepository.GetDataName(this.directoryId);
        }

        public static DirectoryItem Clone(DirectoryItem original, AutomationObject parent)
        {
            if (original != null)
            {
                return new DirectoryItem(original, parent);
            }
            else
            {
                return null;
            }
        }

        public static DirectoryItem Read(AutomationObject parent, IFieldReader reader, string name)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (reader.Contains(name) == true)
            {
                // A missing field gives null, which mirrors Write leaving out the field when the
                // value is null.
                return new DirectoryItem(parent, reader.ReadValue<int>(name));
            }
            else
            {
                return null;
            }
        }

        public static void Write(IFieldWriter writer, string name, DirectoryItem value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (value != null)
            {
                writer.Write(name, value.directoryId);
            }
        }

        public static string Get(DirectoryItem value)
        {
            if (value == null)
            {
                return null;
            }
            else
            {
                return value.ToString();
            }
        }

        public static DirectoryItem Set(AutomationObject parent, DirectoryItem value, DirectoryInfo dir)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (dir == null)
            {
                throw new ArgumentNullException("dir");
            }

            // An existing item has its stored data removed before the new directory is added, so
            // replacing a value leaves no orphan entry.
            if (value == null)
            {
                return new DirectoryItem(parent, dir);
            }
            else if (value is DirectoryItem)
            {
                value.Remove();
                return new DirectoryItem(parent, dir);
            }
            else
            {
                return null;
            }
        }

        public static void GetObjectData(SerializationInfo info, StreamingContext context, string name, DirectoryItem value)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            if (value != null)
            {
                // Holds the archive data source and the folder's full path inside that archive.
                string[] pair = new string[2];
                pair[0] = value.parent.Root.Container.Archive.DataSource;
                pair[1] = value.FileRepository.GetFolder(value.directoryId).FullName;
                info.AddValue(name, pair);
            }
            else
            {
                info.AddValue(name, null);
            }
        }

        public static DirectoryItem SetObjectData(SerializationInfo info, StreamingContext context, AutomationObject parent, string name)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            DirectoryItem item = null;
            string[] pair = info.GetValue(name, typeof(string[])) as string[];
            if (pair != null)
            {
                // Uses the archive when the solution already has it open; otherwise an MdbArchive
                // is opened only for the copy and disposed by the using block.
                IArchive archive = parent.Root.ObjectStore.Solution.GetArchive(pair[0]);
                DirectoryInfo dir;
                if (archive == null)
                {
                    using (archive = new Archive.MdbArchive())
                    {
                        archive.Open(pair[0], FileAccess.ReadWrite);
                        var folder = archive.GetFolder(pair[1]);
                        // The folder is copied to a temporary directory named after it, and that
                        // copy is then added to the parent's repository as a new entry.
                        dir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), folder.Name));
                        folder.Copy(dir, false, true);
                    }
                }
                else
                {
                    var folder = archive.GetFolder(pair[1]);
                    dir = new DirectoryInfo(Path.Combine(Path.GetTempPath(), folder.Name));
                    folder.Copy(dir, false, true);
                }

                item = new DirectoryItem(parent, dir);
            }

            return item;
        }

        public void Remove()
        {
            this.FileRepository.RemoveData(this.directoryId);
            // The id is reset after removal so the item no longer points at the deleted entry.
            this.directoryId = 0;
        }
    }
}
