/*
 * Contracts of the object store's data access layer: a main store opened from an archive by name,
 * per-culture stores for localized strings and images, and id generation. It also gives the
 * builder and persistent-object shapes that loading and storing pass between them.
 */
namespace Syritia.Internal.ObjectStore.Data
{
  using Syritia.Archive;
  using System;
  using System.Globalization;
  using System.Collections.Generic;
  using Syritia.Internal.ObjectStore.Data.ExternalData;

  /// <summary>
  /// Main data access object; Open, Create, Exists, Rename and Delete all take the archive and a
  /// store name inside it.
  /// </summary>
  public interface IDac
  {
    event EventHandler<UpdateEventArgs> Updated;
    bool IsOpen { get; }
    bool IsReadOnly { get; }
    bool MultiRoot { get; }
    string Name { get; set; }
    Version Version { get; }

    CultureInfo Culture { get; }
    IArchive Archive { get; }

    void Open(IArchive archive, string name);
    void Clear();

    void Create(IArchive archive, string name);
    bool Exists(IArchive archive, string name);
    
    void Close();

    void Rename(IArchive archive, string oldName, string newName);
    void Delete(IArchive archive, string name);
    
    bool ExistsCultureEngine(CultureInfo ci);
    /// <summary>
    /// Per-culture store lookup, keyed by CultureInfo like ExistsCultureEngine.
    /// </summary>
    ICultureDac GetCultureDac(CultureInfo ci);

    IGenerator Generator { get; }
    IFileRepository FileRepository { get; }
    IArchive FileArchive { get; }
    Syritia.ObjectStore.IImagePool ImagePool { get; }
    IBuilder Builder { get; }

    IPersistentObject GetRoot(string name);
    IPersistentObject[] GetRoots();


    bool IsStoring { get; }
    void LoadStringPool(IList<CultureInfo> languages);

    /// <summary>
    /// Each works on one persistent object and returns an int.
    /// </summary>
    int Load(IPersistentObject originator);
    int Store(IPersistentObject obj);
    int Remove(IPersistentObject obj);

    /// <summary>
    /// StartStoring, CommitStoring and AbortStoring bracket a storing run, and IsStoring exposes
    /// whether one is open.
    /// </summary>
    void StartStoring();
    void CommitStoring();
    void AbortStoring();

    int GenerateStringId();
  }

  public interface IDataUpdater
  {
    event EventHandler<UpdateEventArgs> OnUpdateEvent;
    string Update(string connectionString);
  }

  /// <summary>
  /// Store for one culture, linked back to its main store through Dac; its images are addressed by
  /// integer id and also carry names.
  /// </summary>
  public interface ICultureDac
  {
    string Name { get; set; }
    Version Version { get; }
    IDac Dac { get; }
    IArchive Archive { get; }

    CultureInfo Culture { get; }
    bool IsReadOnly { get; }
    bool IsOpen { get; }

    bool Exists(IArchive archive, string name);
    void Open(IArchive archive, string name);

    void Create(IArchive archive, String name, CultureInfo culture);

    void Close();

    void Rename(IArchive archive, string oldName, string newName);
    void Delete(String connectionString);

    int LoadStringPool();

    void AddImage(int imageId, string name, object value);
    string CopyTo(int imageId, string path);
    object GetImage(int imageId);
    int GetImageId(string name);
    string GetImageName(int imageId);
    void RemoveImage(int imageId);
    void UpdateImage(int imageId, object value);
  }
    
  /// <summary>
  /// Id source with separate calls for regular and transient ids, plus Initialize with a given id
  /// and Reset.
  /// </summary>
  public interface IGenerator
  {
    int Id { get; }
    int CreateId();
    int CreateTransientId();
    void Initialize(int id);
    void Reset();
  }

  /// <summary>
  /// Shape of every object the store loads or saves: its identity, its place under parent and root,
  /// and field input and output through IFieldReader and IFieldWriter.
  /// </summary>
  public interface IPersistentObject
  {
    string TypeInfo { get; }
    int InstanceId { get; }
    string Name { get; }
    int Index { get; }
    short Switches { get; }
    int ParentId { get; }
    IPersistentObject Part { get; }
    IPersistentObject Root { get; }
    bool IsPart { get; }
    bool IsRoot { get; }
    bool HasChildren { get; }
    void ReadFields(IFieldReader reader);
    void WriteFields(IFieldWriter writer);
    System.Collections.Generic.ICollection<ChildItem> Children { get; }
  }

  /// <summary>
  /// Builds objects during loading: roots with a type and ids, children inside a container, plain
  /// values from strings, and localized strings per culture.
  /// </summary>
  public interface IBuilder
  {
    IPersistentObject CurrentObject { get; }
    IPersistentObject CreateObject(IPersistentObject container, Type type, int instanceId, string name, int index, short switches, int parentId);
    IPersistentObject CreateRoot(Type type, int instanceId, string name, int index, short switches, IDac container);
    object CreateObject(Type type, string value);
    void SetCultureString(IDac container, int id, string value, CultureInfo ci);
    IEnumerable<StringEntry> GetLocalizedStrings(IDac container, CultureInfo culture);
  }
}
