/*
 * Wraps a module type for remoting. Names, timestamps and version are read straight from the
 * wrapped IDomainModuleType. References to other domain objects (BaseType and Member) become
 * wrappers through CreateRemotableObject, with null kept as null. Each explicit interface getter
 * defers to the matching public property, so both views return the same values, while each setter
 * and Set method throws NotSupportedException. Subtype checks are passed to the wrapped type.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using System.Globalization;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  ///<summary>
  /// Public Proxy class for the <see cref="IDomainModuleType"/> interface.
  ///</summary>
  /// <seealso cref="IDomainModuleType"/>
  /// <seealso cref="RDomainObject"/>
  public class RDomainModuleType : RDomainObject, IDomainModuleType
  {
    /// <summary>
    /// The wrapped module type; the base constructor receives the same object.
    /// </summary>
    IDomainModuleType moduleType;

    internal RDomainModuleType(IDomainModuleType moduleType):
      base(moduleType)
    {
      this.moduleType = moduleType;      
    }

    public string SimpleName 
    {
      get { return moduleType.SimpleName; }
    }

    public string DisplayName 
    {
      get { return moduleType.DisplayName; }
    }

    public string Description 
    {
      get { return moduleType.Description; }
    }

    public bool IsAbstract 
    {
      get { return moduleType.IsAbstract; }
    }

    /// <summary>
    /// Walking a type hierarchy goes through this property, one wrapper per step, and the chain
    /// ends with null at a type that has no base. For example, Derived.BaseType gives Base's
    /// wrapper, and Base.BaseType gives null.
    /// </summary>
    public RDomainModuleType BaseType 
    {
      get { 

        if(moduleType.BaseType != null)
          return (RDomainModuleType)CreateRemotableObject(moduleType.BaseType);
        else
          return null;
      }
    }

    public DateTime CreationTime 
    {
      get { return moduleType.CreationTime; }
    }

    public DateTime LastModifyTime 
    {
      get { return moduleType.LastModifyTime; }
    }

    public System.Version Version 
    {
      get { return moduleType.Version; }
    }

    public string SourceCatalogName
    {
      get { return moduleType.SourceCatalogName; }
    }

    

    /// <summary>
    /// Same null guard as BaseType. The cast needs CreateRemotableObject to return an RDomainModule
    /// for the member.
    /// </summary>
    public RDomainModule Member  
    {
      get 
      {
        if(moduleType.Member != null)
          return (RDomainModule)CreateRemotableObject(moduleType.Member);
        else
          return null;
      }
    }

    public ImageItem MemberImage 
    {
      get { return moduleType.MemberImage; }
    }
    
    
    string IDomainModuleType.DisplayName 
    {
      get { return DisplayName; }
      set
      {
        throw new System.NotSupportedException("set_DisplayName");
      }
    }

    string IDomainModuleType.Description 
    {
      get { return Description; }
      set
      {
        throw new System.NotSupportedException("set_Description");
      }
    }

    bool IDomainModuleType.IsAbstract 
    {
      get { return IsAbstract; }
      set
      {
        throw new System.NotSupportedException("set_IsAbstract");
      }
    }

    string IDomainModuleType.SimpleName 
    {
      get { return SimpleName; }
      set
      {
        throw new System.NotSupportedException("set_SimpleName");
      }
    }

    /// <summary>
    /// Returns the public BaseType, so interface callers also receive a wrapper or null.
    /// </summary>
    IDomainModuleType IDomainModuleType.BaseType 
    {
      get { return BaseType; }
    }

    System.Version IDomainModuleType.Version 
    {
      get { return Version; }
      set
      {
        throw new System.NotSupportedException("set_Version");
      }
    }

    IDomainModule IDomainModuleType.Member 
    {
      get { return Member; }
    }

    global::Syritia.ObjectStore.Model.ImageItem IDomainModuleType.MemberImage 
    {
      get { return MemberImage; }
      set
      {
        throw new System.NotSupportedException("set_MemberImage");
      }
    }

    bool IDomainModuleType.IsExemplarOfType(IDomainModule obj) 
    {
      throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// The argument is handed to the wrapped type exactly as given, without first unwrapping a
    /// wrapper argument, and the wrapped type's answer is returned.
    /// </summary>
    bool IDomainModuleType.IsSubtypeOf(IDomainModuleType type)
    {
      return moduleType.IsSubtypeOf(type);
    }

    void IDomainModuleType.SetDisplayName(System.Globalization.CultureInfo culture, string value )
    {
      throw new System.NotSupportedException("SetDisplayName");
    }

    /// <summary>
    /// Culture-specific text comes straight from the wrapped type.
    /// </summary>
    public string GetDisplayName(System.Globalization.CultureInfo culture)
    {
      return moduleType.GetDisplayName(culture);
    }

    void IDomainModuleType.SetDescription(System.Globalization.CultureInfo culture, string value )
    {
      throw new System.NotSupportedException("SetDescription");
    }

    public string GetDescription(System.Globalization.CultureInfo culture)
    {
      return moduleType.GetDescription(culture);
    }
  }
}
