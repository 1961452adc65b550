/*
 * Exposes the domain object manager to remoting clients. It derives from MarshalByRefObject, so a
 * client in another application domain works through a reference to this instance rather than a
 * copy. The working catalog, working project and catalog list are read from the wrapped
 * IDomainObjectManager. They are converted to wrappers through the static
 * RDomainObject.CreateRemotableObject, which lets this class, though not itself a domain object
 * wrapper, produce the same wrapper types as the domain object classes. The explicit
 * IDomainObjectManager members for the working items and catalogs defer to, or repeat, the public
 * ones, so interface callers also receive wrappers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using System.Reflection;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  ///<summary>
  /// Public Proxy class for the <see cref="IDomainObjectManager"/> interface.
  ///</summary>
  /// 
  public class RDomainObjectManager: 
    MarshalByRefObject,
    IDomainObjectManager
  {
    /// <summary>
    /// The wrapped manager, assigned once by the internal constructor; every working member reads
    /// through it.
    /// </summary>
    IDomainObjectManager domainObjectManager;

    internal RDomainObjectManager( IDomainObjectManager domainObjectManager)
    {
      this.domainObjectManager = domainObjectManager;
    }
    public RDomainCatalog WorkingCatalog 
    {
      get 
      {
        // A missing working catalog comes back as null rather than being passed to
        // CreateRemotableObject. Otherwise the cast requires the wrapper built for a catalog to be
        // an RDomainCatalog.
        if(domainObjectManager.WorkingCatalog != null)
          return (RDomainCatalog)RDomainObject.CreateRemotableObject(domainObjectManager.WorkingCatalog);
        else
          return null;
      }
    }

    public RDomainProject WorkingProject 
    {
      get 
      {
        // Same null handling as WorkingCatalog. The cast expects the wrapper for a project to be
        // an RDomainProject.
        if(domainObjectManager.WorkingProject != null)
          return (RDomainProject)RDomainObject.CreateRemotableObject(domainObjectManager.WorkingProject);
        else
          return null;
      }
    }

    public RDomainCatalog[] Catalogs 
    {
      get 
      {
        // The array length presizes the list, and the loop converts each catalog in the order the
        // manager returns them. For example, two catalogs become a two-element array of
        // RDomainCatalog wrappers, and an empty array becomes an empty array.
        IDomainCatalog[] catalogs = domainObjectManager.Catalogs;
        List<RDomainCatalog> list = 
          new List<RDomainCatalog>(catalogs.Length);

        foreach (IDomainCatalog obj in domainObjectManager.Catalogs)
        {
          list.Add( (RDomainCatalog)RDomainObject.CreateRemotableObject(obj) );
        }
        
        // ToArray gives the caller a new array, so changing its elements leaves the manager's
        // catalogs alone.
        return list.ToArray();
      }
    }

    /// <summary>
    /// The explicit interface members return the public wrappers, so a caller using
    /// IDomainObjectManager still gets RDomainCatalog and RDomainProject objects, or null.
    /// </summary>
    IDomainCatalog IDomainObjectManager.WorkingCatalog 
    {
      get { return WorkingCatalog; }
    }
    IDomainProject IDomainObjectManager.WorkingProject 
    {
      get { return WorkingProject; }
    }

    IDomainCatalog[] IDomainObjectManager.Catalogs 
    {
      get 
      {
        IDomainCatalog[] catalogs = domainObjectManager.Catalogs;
        List<IDomainCatalog> list = 
          new List<IDomainCatalog>(catalogs.Length);

        foreach (IDomainCatalog obj in domainObjectManager.Catalogs)
        {
          // Each wrapper is cast to RDomainCatalog before being stored as IDomainCatalog, so the
          // element type check matches the public Catalogs.
          list.Add((RDomainCatalog)RDomainObject.CreateRemotableObject(obj));
        }
        
        return list.ToArray();
      }
    }

    IEnumerable<IDomainModuleType> IDomainObjectManager.DomainModuleTypes 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }


    IDomainObject IDomainObjectManager.CreateDomainObject(System.Type type)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    
    IDomainObject IDomainObjectManager.CreateDomainObject(System.Type type, string name)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IDomainObject IDomainObjectManager.CreateDomainObject(System.Type type, IDomainRoot root)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IDomainObject IDomainObjectManager.CreateDomainObject(System.Type type, IDomainRoot root, string name)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    T IDomainObjectManager.GetDomainObject<T>()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    T IDomainObjectManager.GetDomainObject<T>(IDomainCatalogFolder folder)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    T IDomainObjectManager.GetDomainObject<T>(IDomainRoot root)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    T[] IDomainObjectManager.GetDomainObjects<T>()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    T[] IDomainObjectManager.GetDomainObjects<T>(IDomainCatalogFolder folder)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    T[] IDomainObjectManager.GetDomainObjects<T>(IDomainRoot root)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IDomainObject IDomainObjectManager.GetDomainObject(string path)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IDomainObject IDomainObjectManager.GetDomainObject(IDomainObject reference, string path)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    
    string IDomainObjectManager.GetPath(IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    string IDomainObjectManager.GetPath(IDomainObject reference, IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IDomainObject IDomainObjectManager.AddNew(System.Type type, string name)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IDomainModuleType IDomainObjectManager.GetModuleType(string name)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    IDomainObject IDomainObjectManager.Copy(IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    IDomainObject IDomainObjectManager.Copy(IDomainObject obj, IDomainRoot root)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool IDomainObjectManager.IsCatalogObject(IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool IDomainObjectManager.IsProjectObject(IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool IDomainObjectManager.IsDescendant(IDomainObject ancestor, IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    PropertyConstraintAttribute[] IDomainObjectManager.Validate(IDomainObject obj, string propertyName, object value)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    void IDomainObjectManager.Move(IDomainObject obj, IDomainObject newCompositionParent, System.Reflection.PropertyInfo newCompositionProperty)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    
    void IDomainObjectManager.Move(IDomainObject obj, IDomainObject newCompositionParent, System.Reflection.PropertyInfo newCompositionProperty, int index)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    void IDomainObjectManager.Move(IDomainObject obj, IDomainObjectList destinationList, int index)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    IEnumerable<IDomainObject> IDomainObjectManager.SelectDescendants(IDomainObject context, bool matchSelf)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    IEnumerable<IDomainObject> IDomainObjectManager.SelectChildren(IDomainObject context)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    bool IDomainObjectManager.IsValidObject(IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    IDomainObject IDomainObjectManager.GetSubject(IDomainObject observer)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    IDomainModule IDomainObjectManager.GetModuleHead(IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }
    bool IDomainObjectManager.IsOverridden(IDomainObject obj)
    {
      throw new Exception("The method or operation is not implemented.");
    }
  }
}
