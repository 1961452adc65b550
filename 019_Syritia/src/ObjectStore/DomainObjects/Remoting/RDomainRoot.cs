/*
 * Base wrapper shared by catalog and project wrappers. It reads names, descriptions, version,
 * flags and the connection string from the wrapped IDomainRoot, and turns its contents and used
 * catalogs into wrappers through CreateRemotableObject. The same object also backs the
 * IGlobalImagePool and IRepository members through fields set by type tests in the constructor, so
 * image and repository reads work only when the wrapped root implements those interfaces. Reads
 * are forwarded. Each setter and Set method, the image and repository Add methods, Remove,
 * OpenWrite, repository Contains and the CustomFileArchive getter throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using System.Globalization;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  ///<summary>
  /// Public Proxy class for the <see cref="IDomainRoot"/> interface.
  ///</summary>
  /// <remarks>
  /// <para>
  /// The callable methods of <see cref="RDomainRoot"/> mimics the ones 
  /// in <see cref="IDomainRoot"/>.
  /// </para>
  /// </remarks>
  /// <seealso cref="IDomainRoot"/>
  /// <seealso cref="RDomainObject"/>
  public abstract class RDomainRoot: RDomainObject, IDomainRoot, IRepository, IGlobalImagePool
  {
    /// <summary>
    /// The wrapped root; derived wrappers keep their own typed reference to the same object.
    /// </summary>
    IDomainRoot root;
    
    /// <summary>
    /// Each of these holds the root under another interface, or null when the root does not
    /// implement it. Both are set once, in the constructor.
    /// </summary>
    IRepository repository;
    IGlobalImagePool imagePool;
    

    public string DisplayName 
    {
      get { return root.DisplayName; }
    }

    public string Description 
    {
      get { return root.Description; }
    }

    public string ConnectionString 
    {
      get { return root.ConnectionString; }
    }

    public System.Version Version 
    { 
      get { return root.Version; }
    }

    public bool IsWorkingItem 
    {
      get { return root.IsWorkingItem; }
    }

    internal RDomainRoot(IDomainRoot root):
      base(root)
    {
      this.root = root;
      // The as casts never throw. A root that lacks an interface leaves the field null, and a
      // later call through that interface then throws NullReferenceException.
      this.imagePool = root as IGlobalImagePool;
      this.repository = root as IRepository;

    }

    public IList<RDomainObject> Contents 
    {
      get 
      {
        // A fresh list on every read, returned without AsReadOnly (unlike UsedCatalogs), so any
        // edits a caller makes stay in that caller's list.
        List<RDomainObject> list = new List<RDomainObject>(root.Contents.Count);
        
        foreach(IDomainObject child in root.Contents )
        {
          list.Add(CreateRemotableObject(child));
        }
        
        return list;
      }
    }

    public IList<RDomainCatalog> UsedCatalogs 
    {
      get 
      {
        List<RDomainCatalog> list = 
          new List<RDomainCatalog>(root.UsedCatalogs.Count);
        
        foreach(IDomainCatalog child in root.UsedCatalogs )
        {
          // Each used catalog must come back from CreateRemotableObject as an RDomainCatalog,
          // otherwise the cast throws InvalidCastException.
          list.Add((RDomainCatalog)CreateRemotableObject(child));
        }
        
        return list.AsReadOnly();
      }
    }

    public bool Released 
    {
      get
      {
        return root.Released;
      }
    }




    

    /// <summary>
    /// The explicit Version forwards to the public one, and its setter rejects writes, so the
    /// version can only be read through this wrapper.
    /// </summary>
    System.Version IDomainRoot.Version 
    {
      get { return Version; }
      set
      {
        throw new System.NotSupportedException("set_Version");
      }
    }


    public bool IsDirty 
    {
      get { return root.IsDirty; }
    }

    public bool ReadOnly 
    {
      get { return root.ReadOnly; }
    }

    string IDomainRoot.DisplayName 
    {
      get { return DisplayName; }
      set
      {
        throw new System.NotSupportedException("set_DisplayName");
      }
    }

    string IDomainRoot.Description 
    {
      get { return Description; }
      set
      {
        throw new System.NotSupportedException("set_Description");
      }
    }

    /// <summary>
    /// Interface form of Contents: the same per-call snapshot, typed as IDomainObject.
    /// </summary>
    IList<IDomainObject> IDomainRoot.Contents 
    {
      get 
      {
        List<IDomainObject> list = new List<IDomainObject>(root.Contents.Count);
        
        foreach(IDomainObject child in root.Contents )
        {
          list.Add(CreateRemotableObject(child));
        }
        
        return list;
      }
    }

    IList<IDomainCatalog> IDomainRoot.UsedCatalogs 
    {
      get 
      {
        List<IDomainCatalog> list = 
          new List<IDomainCatalog>(root.UsedCatalogs.Count);
        
        foreach(IDomainCatalog child in root.UsedCatalogs )
        {
          list.Add((IDomainCatalog)CreateRemotableObject(child));
        }
        
        return list.AsReadOnly();
      }
    }

    public Syritia.Archive.IArchive CustomFileArchive
    {
      get
      {
        throw new System.NotSupportedException("get_CustomFileArchive");
      }
    }



    void IDomainRoot.SetDisplayName(System.Globalization.CultureInfo culture, string value )
    {
      throw new System.NotSupportedException("SetDisplayName");
    }

    public string GetDisplayName(System.Globalization.CultureInfo culture)
    {
      return root.GetDisplayName(culture);
    }

    void IDomainRoot.SetDescription(System.Globalization.CultureInfo culture, string value )
    {
      throw new System.NotSupportedException("SetDescription");
    }

    public string GetDescription(System.Globalization.CultureInfo culture)
    {
      return root.GetDescription(culture);
    }
    /// <summary>
    /// The image pool members pass keys and cultures straight to the root's IGlobalImagePool, and
    /// return names, images and streams as the pool gives them, without wrapping.
    /// </summary>
    int[] IGlobalImagePool.Keys 
    {
      get { return imagePool.Keys; }
    }

    string IGlobalImagePool.GetName(int key)
    {
      return imagePool.GetName(key);
    }
    string IGlobalImagePool.GetName(int key, System.Globalization.CultureInfo culture)
    {
      return imagePool.GetName(key, culture);
    }

    System.IO.Stream IGlobalImagePool.OpenRead(int key)
    {
      return imagePool.OpenRead(key);
    }

    System.IO.Stream IGlobalImagePool.OpenRead(int key, System.Globalization.CultureInfo culture)
    {
      return imagePool.OpenRead(key, culture);
    }
    System.Globalization.CultureInfo IGlobalImagePool.DefaultCulture
    {
      get { return imagePool.DefaultCulture; }
    }


    object IGlobalImagePool.GetImage(int key)
    {
      return imagePool.GetImage(key);
    }
    
    object IGlobalImagePool.GetImage(int key, System.Globalization.CultureInfo culture)
    {
      return imagePool.GetImage(key, culture);
    }
    
    int IGlobalImagePool.Add(string name, object image)
    {
      throw new System.NotSupportedException("Add");

    }

    void IGlobalImagePool.Add(int key, System.Globalization.CultureInfo culture, string name, object image)
    {
      throw new System.NotSupportedException("Add");
    }

    /// <summary>
    /// Repository reads (Keys, GetName, GetRepositoryType and OpenRead) forward to the root's
    /// IRepository, while Contains and every write throw NotSupportedException.
    /// </summary>
    int[] IRepository.Keys 
    {
      get { return repository.Keys; }
    }
    bool IRepository.Contains(int key)
    {
      throw new System.NotSupportedException("Contains");
    }
    string IRepository.GetName(int key)
    {
      return repository.GetName(key);
    }

    int IRepository.Add(System.IO.FileInfo file)
    {   
      throw new System.NotSupportedException("Add");
    }
    
    int IRepository.Add(object obj)
    {   
      throw new System.NotSupportedException("Add");
    }
    
    int IRepository.Add(string name, System.IO.Stream stream)
    {
      throw new System.NotSupportedException("Add");
    }

    void IRepository.Remove(int key)
    {
      throw new System.NotSupportedException("Remove");
    }

    RepositoryType IRepository.GetRepositoryType(int key)
    {
      return repository.GetRepositoryType(key);      
    }


    /// <summary>
    /// Only read streams are handed out; OpenWrite below rejects every key.
    /// </summary>
    System.IO.Stream IRepository.OpenRead(int key)
    {
      return repository.OpenRead(key);      
    }

    System.IO.Stream IRepository.OpenWrite(int key)
    {
      throw new System.NotSupportedException("OpenWrite");
    }
  }
}
