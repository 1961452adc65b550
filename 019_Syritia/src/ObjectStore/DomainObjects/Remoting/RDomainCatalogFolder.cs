/*
 * Wraps a catalog folder for remoting. Names, descriptions and pictures are read from the wrapped
 * IDomainCatalogFolder. Child collections are rebuilt on each access by passing every child
 * through CreateRemotableObject. Public properties return concrete wrapper types, while the
 * explicit interface members return the same wrappers under the interface types, so both views of
 * a folder lead to wrapped children. Each setter and Set method throws NotSupportedException, so
 * the folder can be read but not changed through this class.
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
  /// Public Proxy class for the <see cref="IDomainCatalogFolder"/> interface.
  ///</summary>
  /// <seealso cref="IDomainCatalogFolder"/>
  /// <seealso cref="RDomainObject"/>
  public class RDomainCatalogFolder : RDomainObject, IDomainCatalogFolder
  {
    /// <summary>
    /// The wrapped folder; the same object is passed to the base constructor.
    /// </summary>
    IDomainCatalogFolder folder;

    public string DisplayName 
    {
      get { return folder.DisplayName; }
    }

    public string Description 
    {
      get { return folder.Description; }
    }

    internal RDomainCatalogFolder(IDomainCatalogFolder folder):
      base(folder)
    {
      this.folder = folder;
    }    

    public IList<RDomainObject> Contents 
    {
      get  
      {
        // Built fresh from folder.Contents on every read, so two reads give two distinct lists.
        // Unlike AssignedConents, this list is returned without AsReadOnly, so any edits a caller
        // makes stay in that caller's list.
        List<RDomainObject> list = 
          new List<RDomainObject>(folder.Contents.Count);
        
        foreach(IDomainObject child in folder.Contents )
        {
          list.Add(CreateRemotableObject(child)); 
        }

        return list;
      }
    }
    
    public IList<RDomainObject> AssignedConents 
    {
      get 
      {
        List<RDomainObject> list = 
          new List<RDomainObject>(folder.AssignedContents.Count);
        
        foreach(IDomainObject child in folder.AssignedContents )
        {
          list.Add(CreateRemotableObject(child)); 
        }
        
        return list.AsReadOnly();
      }
    }

    public IList<RDomainCatalogFolder> SubFolders 
    {
      get 
      {
        // Each child must come back from CreateRemotableObject as an RDomainCatalogFolder,
        // otherwise the cast throws InvalidCastException partway through the loop.
        List<RDomainCatalogFolder> list = 
          new List<RDomainCatalogFolder>(folder.SubFolders.Count);
        
        foreach(IDomainCatalogFolder child in folder.SubFolders )
        {
          list.Add((RDomainCatalogFolder)CreateRemotableObject(child)); 
        }
        
        return list;
      }
    }


    IList<IDomainObject> IDomainCatalogFolder.Contents 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }
    
    public IList<IDomainObject> AssignedContents 
    {
      get 
      {
        List<IDomainObject> list = 
          new List<IDomainObject>(folder.AssignedContents.Count);
        
        foreach(IDomainObject child in folder.AssignedContents )
        {
          list.Add(CreateRemotableObject(child)); 
        }
        
        return list.AsReadOnly();
      }
    }

    IList<IDomainCatalogFolder> IDomainCatalogFolder.SubFolders 
    {
      get 
      {
        List<IDomainCatalogFolder> list = 
          new List<IDomainCatalogFolder>(folder.SubFolders.Count);
        
        // Children are cast to the concrete wrapper type and stored as IDomainCatalogFolder. Like
        // the public SubFolders, the list is handed out as a plain List.
        foreach(IDomainCatalogFolder child in folder.SubFolders )
        {
          list.Add((RDomainCatalogFolder)CreateRemotableObject(child)); 
        }
        
        return list;
      }
    }

    /// <summary>
    /// The getter forwards to the public DisplayName, which reads the wrapped folder; the setter
    /// only exists for the interface and rejects writes.
    /// </summary>
    string IDomainCatalogFolder.DisplayName 
    {
      get { return DisplayName; }
      set
      {
        throw new System.NotSupportedException("set_DisplayName");
      }
    }

    string IDomainCatalogFolder.Description 
    {
      get { return Description; }
      set
      {
        throw new System.NotSupportedException("set_Description");
      }
    }

    public ImageItem Picture 
    {
      get
      {
        return folder.Picture;
      }
      set 
      {
        throw new NotSupportedException("set_Picture");
      }
    }

    void IDomainCatalogFolder.SetDisplayName(System.Globalization.CultureInfo culture, string value )
    {
      throw new System.NotSupportedException("SetDisplayName");
    }

    /// <summary>
    /// The culture is passed through unchanged, and the wrapped folder decides which text belongs
    /// to it.
    /// </summary>
    public string GetDisplayName(System.Globalization.CultureInfo culture)
    {
      return folder.GetDisplayName(culture);
    }

    void IDomainCatalogFolder.SetDescription(System.Globalization.CultureInfo culture, string value )
    {
      throw new System.NotSupportedException("SetDescription");
    }

    public string GetDescription(System.Globalization.CultureInfo culture)
    {
      return folder.GetDescription(culture);
    }
    
    /// <summary>
    /// The thumb flag is forwarded as is, and the ImageItem is returned without wrapping.
    /// </summary>
    public ImageItem GetPicture(System.Globalization.CultureInfo culture, bool thumb)
    {
      return folder.GetPicture(culture, thumb);
    }
    
    public void SetPicture(System.Globalization.CultureInfo culture, ImageItem value)
    {
      throw new NotSupportedException("SetPicture");
    }
    
  }
}
