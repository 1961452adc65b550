/*
 * Contracts for a repository of external data keyed by integer ids. Files, folders, objects or
 * streams are added, checked out to a working path and written back, and a separate record holds
 * what is needed to restore a checked-out item.
 */
namespace Syritia.Internal.ObjectStore.Data
{
  using Syritia.Archive;
  using Syritia.Internal.ObjectStore.Data.ExternalData;
  using System;
  using System.IO;

  public interface IFileRepository
  {
    int[] Keys { get; }
    string WorkingPath { get; }
    bool CleanLocalCopy { get; set; }
    bool OverwriteLocalCopy { get; set; }

    bool IsCheckedOut(int id);
    string CheckoutPath(int id);
    /// <summary>
    /// Each Add overload stores one item and returns its id, the key every other member takes.
    /// </summary>
    int Add(FileInfo file);
    int Add(DirectoryInfo directory);
    int Add(object data);
    int Add(string name, Stream stream);
    int Copy(int id, IFileRepository destination);
    void Copy(IFileRepository destination);
    void UndoCheckout(int id);
    void RemoveData(int id);
    string GetDataName(int id);
    DataTypes GetDataType(int id);
    bool ExistsData(int id);
    object GetData(int id, bool isReadOnly);
    object GetData(int id, string workingDirectory, bool isReadOnly);
    void SetData(int id, bool keepCheckedOut);
    void SetData(int id, object data);
    IArchiveFile GetFile(int id);
    IArchiveFolder GetFolder(int id);
  }

  public interface IFileObjectRestoreInfo : ICloneable
  {
    Guid FileObjectGuid { get; }
    DataTypes DataType { get; }
    string WorkingPath { get; }
    string PathToUpdate { get; }
    string PathToDelete { get; }
    bool IsReadOnly { get; }
  }
}
