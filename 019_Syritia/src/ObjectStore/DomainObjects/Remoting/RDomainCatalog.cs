/*
 * Exposes a catalog to remoting clients as a read-only wrapper around an IDomainCatalog. Scalar
 * properties and picture lookups pass straight through to the wrapped catalog. Every collection
 * property builds a fresh list by passing each child through CreateRemotableObject, so callers get
 * wrapper objects rather than the catalog's own children. Each getter copies the children on every
 * call, so a returned list is a snapshot that does not follow later changes in the catalog. The
 * ContentType and Picture setters and SetPicture throw NotSupportedException.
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
  /// Public Proxy class for the <see cref="IDomainCatalog"/> interface.
  ///</summary>
  /// <seealso cref="IDomainCatalog"/>
  /// <seealso cref="RDomainObject"/>
  public class RDomainCatalog : RDomainRoot, IDomainCatalog
  {
    /// <summary>
    /// The wrapped catalog; the base constructor receives the same object, and every member here
    /// reads through this field.
    /// </summary>
    IDomainCatalog catalog;
    public CatalogMode Mode
    {
      get { return catalog.Mode; }
    }

    public bool IsLocal 
    {
      get { return catalog.IsLocal; }
    }

    /// <summary>
    /// Internal, so only code inside this assembly can build a catalog wrapper.
    /// </summary>
    internal RDomainCatalog(IDomainCatalog catalog):
      base(catalog)
    {
      this.catalog = catalog;
    }    

    public IList<RDomainCatalogFolder> SubFolders 
    {
      get 
      {
        // The list is presized to the source count. The cast below throws InvalidCastException if
        // CreateRemotableObject returns anything other than an RDomainCatalogFolder for a child
        // folder.
        List<RDomainCatalogFolder> list = 
          new List<RDomainCatalogFolder>(catalog.SubFolders.Count);
        
        foreach(IDomainCatalogFolder child in catalog.SubFolders)
        {
          list.Add((RDomainCatalogFolder)CreateRemotableObject(child)); 
        }
        
        // AsReadOnly hands back a read-only view. For example, a catalog with three subfolders
        // yields a three-item list whose Add throws NotSupportedException.
        return list.AsReadOnly();
      }
    }

    public IList<RDomainObject> AssignedConents 
    {
      get 
      {
        List<RDomainObject> list = 
          new List<RDomainObject>(catalog.AssignedContents.Count);
        
        foreach(IDomainObject obj in catalog.AssignedContents)
        {
          list.Add(CreateRemotableObject(obj)); 
        }
        
        return list.AsReadOnly();
      }
    }



    public string ContentType 
    {
      get 
      {
        return catalog.ContentType;
      }
      set 
      {
        throw new NotSupportedException("set_ContentType");
      }
    }

    public ImageItem Picture 
    {
      get
      {
        return catalog.Picture;
      }
      set 
      {
        throw new NotSupportedException("set_Picture");
      }
    }


    /// <summary>
    /// Same snapshot as AssignedConents, but typed as IDomainObject so it satisfies the interface.
    /// </summary>
    public IList<IDomainObject> AssignedContents 
    {
      get 
      {
        List<IDomainObject> list = 
          new List<IDomainObject>(catalog.AssignedContents.Count);
        
        foreach(IDomainObject obj in catalog.AssignedContents)
        {
          list.Add(CreateRemotableObject(obj)); 
        }
        
        return list.AsReadOnly();
      }
    }

    /// <summary>
    /// Explicit interface form, so callers holding the IDomainCatalog view get
    /// IDomainCatalogFolder-typed wrappers, while the public SubFolders returns the concrete
    /// wrapper type.
    /// </summary>
    IList<IDomainCatalogFolder> IDomainCatalog.SubFolders 
    {
      get 
      {
        List<IDomainCatalogFolder> list = 
          new List<IDomainCatalogFolder>(catalog.SubFolders.Count);
        
        foreach(IDomainCatalogFolder child in catalog.SubFolders )
        {
          list.Add((IDomainCatalogFolder)CreateRemotableObject(child));
        }
        
        return list.AsReadOnly();
      }
    }

    public IDomainModuleType GetModuleType(string moduleTypeName)
    {   
      // The inner lookup's result goes straight to CreateRemotableObject and is cast to
      // IDomainModuleType.
      return (IDomainModuleType)CreateRemotableObject(catalog.GetModuleType(moduleTypeName));
    }






    
    /// <summary>
    /// The culture and thumb flag are forwarded unchanged, and the ImageItem comes back as the
    /// catalog returns it, without wrapping.
    /// </summary>
    public ImageItem GetPicture(System.Globalization.CultureInfo culture, bool thumb)
    {
      return catalog.GetPicture(culture, thumb);
    }
    
    public void SetPicture(System.Globalization.CultureInfo culture, ImageItem value)
    {
      throw new NotSupportedException("SetPicture");
    }
    
  }
}
