/*
 * Stores data items in an archive folder, one entry per id named "<id>.<name>": a file, a folder,
 * or a binary-serialized object named "object". Each Add takes a fresh id from the generator.
 * GetData copies a file or folder entry to a local path and records it in checkedOut and
 * readOnlyCopies. SetData writes that local copy back and, unless told to keep it, forgets the
 * checkout and deletes the copy when CleanLocalCopy is set. Each lookup scans the folder's files
 * and then its subfolders for the id prefix, so no entry is cached.
 */
namespace Syritia.Internal.ObjectStore.Data
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Runtime.Serialization.Formatters.Binary;
  using Syritia.Archive;
  using Syritia.Internal.ObjectStore.Data.ExternalData;

  /// <summary>
  /// Keeps large data of a store in a folder of its archive: a file or a folder named
  /// "&lt;id&gt;.&lt;name&gt;", or a serialized object "&lt;id&gt;.object". Data is checked out into
  /// a working copy under the working path and stored back with SetData.
  /// </summary>
  internal sealed class FileRepository : IFileRepository
  {
    /// <summary>
    /// The entry name that GetDataType reads as a serialized object.
    /// </summary>
    private const string ObjectName = "object";

    private IArchiveFolder storage;
    private readonly string workingPath;
    private readonly IGenerator generator;
    /// <summary>
    /// Maps an id to the local path of its checked-out copy. It is kept in step with
    /// readOnlyCopies, which records whether that copy was made read-only.
    /// </summary>
    private readonly Dictionary<int, string> checkedOut = new Dictionary<int, string>();
    private readonly Dictionary<int, bool> readOnlyCopies = new Dictionary<int, bool>();
    /// <summary>
    /// cleanLocalCopy decides whether SetData deletes the local copy when it releases a checkout.
    /// overwriteLocalCopy is passed to the archive copy on checkout.
    /// </summary>
    private bool cleanLocalCopy = true;
    private bool overwriteLocalCopy = true;

    public FileRepository(IArchiveFolder storage, string tempPath, IGenerator generator)
    {
      if (storage == null)
        throw new ArgumentNullException("storage");
      if (tempPath == null)
        throw new ArgumentNullException("tempPath");
      if (generator == null)
        throw new ArgumentNullException("generator");

      this.storage = storage;
      this.generator = generator;
      // Each instance gets its own folder, tempPath\FileRepository\<32 hex digits>, because the
      // "N" format has no hyphens.
      this.workingPath = Path.Combine(tempPath, "FileRepository", Guid.NewGuid().ToString("N"));
    }

    public int[] Keys
    {
      get
      {
        List<int> keys = new List<int>();
        // Each id is the text before the first dot. The list is empty when the storage folder does
        // not exist.
        foreach (IArchiveObject item in Entries())
          keys.Add(GetId(item.Name));
        return keys.ToArray();
      }
    }

    public string WorkingPath
    {
      get { return workingPath; }
    }

    public bool CleanLocalCopy
    {
      get { return cleanLocalCopy; }
      set { cleanLocalCopy = value; }
    }

    public bool OverwriteLocalCopy
    {
      get { return overwriteLocalCopy; }
      set { overwriteLocalCopy = value; }
    }

    /// <summary>
    /// Points the repository at another folder, after the store was renamed.
    /// </summary>
    public void SetStorageFolder(IArchiveFolder folder)
    {
      if (folder == null)
        throw new ArgumentNullException("folder");
      storage = folder;
    }

    public bool IsCheckedOut(int id)
    {
      bool readOnly;
      // Only a writable checkout counts. A read-only GetData is still recorded, so CheckoutPath
      // returns its path while this returns false.
      return checkedOut.ContainsKey(id) && readOnlyCopies.TryGetValue(id, out readOnly) && !readOnly;
    }

    public string CheckoutPath(int id)
    {
      string path;
      return checkedOut.TryGetValue(id, out path) ? path : null;
    }

    public int Add(FileInfo file)
    {
      if (file == null)
        throw new ArgumentNullException("file");

      int id = generator.CreateId();
      // Example: id 7 and "report.pdf" give "7.report.pdf".
      IArchiveFile target = storage.CreateFile(EntryName(id, file.Name));
      using (Stream source = file.OpenRead())
      using (Stream stream = target.OpenWrite())
        source.CopyTo(stream);
      return id;
    }

    public int Add(DirectoryInfo directory)
    {
      if (directory == null)
        throw new ArgumentNullException("directory");

      int id = generator.CreateId();
      // The directory's files and subdirectories go into a new folder "<id>.<directory name>".
      IArchiveFolder target = storage.CreateFolder(EntryName(id, directory.Name));
      foreach (FileInfo file in directory.GetFiles())
        target.Add(file);
      foreach (DirectoryInfo sub in directory.GetDirectories())
        target.Add(sub);
      return id;
    }

    public int Add(object data)
    {
      if (data == null)
        throw new ArgumentNullException("data");

      int id = generator.CreateId();
      WriteObject(storage.CreateFile(EntryName(id, ObjectName)), data);
      return id;
    }

    public int Add(string name, Stream stream)
    {
      if (name == null)
        throw new ArgumentNullException("name");
      if (stream == null)
        throw new ArgumentNullException("stream");

      int id = generator.CreateId();
      using (Stream target = storage.CreateFile(EntryName(id, name)).OpenWrite())
        stream.CopyTo(target);
      return id;
    }

    public int Copy(int id, IFileRepository destination)
    {
      if (destination == null)
        throw new ArgumentNullException("destination");

      // A file is streamed under its name. A directory is first checked out read-only to the
      // default working path, which leaves it registered in checkedOut. An object is deserialized
      // and added again. The destination's new id is returned.
      switch (GetDataType(id))
      {
        case DataTypes.File:
          using (Stream stream = GetFile(id).OpenRead())
            return destination.Add(GetDataName(id), stream);
        case DataTypes.Directory:
          DirectoryInfo dir = (DirectoryInfo)GetData(id, true);
          return destination.Add(dir);
        default:
          return destination.Add(GetData(id, true));
      }
    }

    public void Copy(IFileRepository destination)
    {
      // The destination's new ids are not returned.
      foreach (int id in Keys)
        Copy(id, destination);
    }

    public void UndoCheckout(int id)
    {
      string path;
      if (checkedOut.TryGetValue(id, out path))
      {
        // The local copy is deleted here whatever CleanLocalCopy says. An id that is not checked
        // out is ignored.
        DeleteLocalCopy(path);
        checkedOut.Remove(id);
        readOnlyCopies.Remove(id);
      }
    }

    public void RemoveData(int id)
    {
      // The checkout is released first, so its local copy is gone before the entry is removed.
      UndoCheckout(id);
      IArchiveObject entry = Find(id);
      if (entry != null)
        entry.Remove();
    }

    public string GetDataName(int id)
    {
      IArchiveObject entry = Find(id);
      return entry == null ? null : entry.Name.Substring(entry.Name.IndexOf('.') + 1);
    }

    public DataTypes GetDataType(int id)
    {
      IArchiveObject entry = Find(id);
      if (entry == null)
        throw new ArgumentException("Invalid repository identifier.", "id");
      // A folder entry is a Directory whatever its name. For a file, only the exact name "object"
      // marks an Object.
      if (entry is IArchiveFolder)
        return DataTypes.Directory;
      return GetDataName(id) == ObjectName ? DataTypes.Object : DataTypes.File;
    }

    public bool ExistsData(int id)
    {
      return Find(id) != null;
    }

    public object GetData(int id, bool isReadOnly)
    {
      // Default location: id 7 with entry "7.report.pdf" is copied to <workingPath>\7\report.pdf.
      return GetData(id, Path.Combine(workingPath, id.ToString(CultureInfo.InvariantCulture)), isReadOnly);
    }

    public object GetData(int id, string workingDirectory, bool isReadOnly)
    {
      if (workingDirectory == null)
        throw new ArgumentNullException("workingDirectory");

      IArchiveObject entry = Find(id);
      if (entry == null)
        throw new ArgumentException("Invalid repository identifier.", "id");

      if (GetDataType(id) == DataTypes.Object)
        return ReadObject((IArchiveFile)entry);

      string path = Path.Combine(workingDirectory, GetDataName(id));
      IArchiveFolder folder = entry as IArchiveFolder;
      object result;
      if (folder != null)
      {
        DirectoryInfo dir = new DirectoryInfo(path);
        folder.Copy(dir, isReadOnly, overwriteLocalCopy);
        result = dir;
      }
      else
      {
        FileInfo file = new FileInfo(path);
        ((IArchiveFile)entry).Copy(file, isReadOnly, overwriteLocalCopy);
        result = file;
      }

      // A later GetData for the same id replaces the recorded path and read-only flag.
      checkedOut[id] = path;
      readOnlyCopies[id] = isReadOnly;
      return result;
    }

    public void SetData(int id, bool keepCheckedOut)
    {
      string path;
      if (!checkedOut.TryGetValue(id, out path))
        throw new InvalidOperationException("The data is not checked out.");

      IArchiveObject entry = Find(id);
      IArchiveFolder folder = entry as IArchiveFolder;
      if (folder != null)
      {
        // The folder's content is replaced as a whole: every archived file and subfolder is
        // removed, then the local copy's top level is added.
        foreach (IArchiveFile file in folder.Files)
          file.Remove();
        foreach (IArchiveFolder sub in folder.Folders)
          sub.Remove();
        DirectoryInfo dir = new DirectoryInfo(path);
        foreach (FileInfo file in dir.GetFiles())
          folder.Add(file);
        foreach (DirectoryInfo sub in dir.GetDirectories())
          folder.Add(sub);
      }
      else
      {
        // A file entry is overwritten from the local file.
        using (Stream source = System.IO.File.OpenRead(path))
        using (Stream stream = ((IArchiveFile)entry).OpenWrite())
          source.CopyTo(stream);
      }

      // With keepCheckedOut, the local copy and both map entries stay, so SetData can be called
      // again.
      if (!keepCheckedOut)
      {
        if (cleanLocalCopy)
          DeleteLocalCopy(path);
        checkedOut.Remove(id);
        readOnlyCopies.Remove(id);
      }
    }

    public void SetData(int id, object data)
    {
      if (data == null)
        throw new ArgumentNullException("data");

      IArchiveFile file = Find(id) as IArchiveFile;
      // Only an object entry is accepted; its file is re-serialized in place under the same id.
      if (file == null || GetDataName(id) != ObjectName)
        throw new ArgumentException("Invalid repository identifier.", "id");
      WriteObject(file, data);
    }

    public IArchiveFile GetFile(int id)
    {
      return Find(id) as IArchiveFile;
    }

    public IArchiveFolder GetFolder(int id)
    {
      return Find(id) as IArchiveFolder;
    }

    private IEnumerable<IArchiveObject> Entries()
    {
      // A missing storage folder yields nothing, so Keys is empty and Find returns null.
      if (!storage.Exists)
        yield break;
      foreach (IArchiveFile file in storage.GetFiles("*"))
        yield return file;
      foreach (IArchiveFolder folder in storage.GetFolders("*"))
        yield return folder;
    }

    private IArchiveObject Find(int id)
    {
      // The trailing dot keeps id 1 from matching "12.x". Files are searched before folders.
      string prefix = id.ToString(CultureInfo.InvariantCulture) + ".";
      foreach (IArchiveObject item in Entries())
      {
        if (item.Name.StartsWith(prefix, StringComparison.Ordinal))
          return item;
      }
      return null;
    }

    private static string EntryName(int id, string name)
    {
      return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", id, name);
    }

    private static int GetId(string entryName)
    {
      return int.Parse(entryName.Substring(0, entryName.IndexOf('.')), CultureInfo.InvariantCulture);
    }

    private static void WriteObject(IArchiveFile file, object data)
    {
      using (Stream stream = file.OpenWrite())
        new BinaryFormatter().Serialize(stream, data);
    }

    private static object ReadObject(IArchiveFile file)
    {
      using (Stream stream = file.OpenRead())
        return new BinaryFormatter().Deserialize(stream);
    }

    private static void DeleteLocalCopy(string path)
    {
      if (System.IO.File.Exists(path))
      {
        // The attribute is reset because a read-only checkout cannot be deleted otherwise. A
        // directory is deleted with all of its content.
        System.IO.File.SetAttributes(path, FileAttributes.Normal);
        System.IO.File.Delete(path);
      }
      else if (Directory.Exists(path))
        Directory.Delete(path, true);
    }
  }
}
