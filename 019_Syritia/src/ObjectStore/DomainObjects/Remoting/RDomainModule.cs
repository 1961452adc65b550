/*
 * Wraps a module for remoting, exposing its head flags, its module type as a wrapper and an image
 * chosen by a fallback. The public ModuleType and the explicit IDomainModule.ModuleType share one
 * code path. The Image setter rejects writes.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.Internal.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  ///<summary>
  /// Public Proxy class for the <see cref="IDomainModule"/> interface.
  ///</summary>
  /// <seealso cref="IDomainModule"/>
  /// <seealso cref="RDomainObject"/>
  public class RDomainModule : RDomainObject, IDomainModule
  {
    IDomainModule module;
    public ImageItem Image 
    {
      get 
      {
        // The image is chosen in order: first the module type's MemberImage, if a type exists and
        // that image is non-null, otherwise the GlobalImage value for the module. For example, a
        // module with no type, or whose type's MemberImage is null, falls through to GlobalImage.
        IDomainModuleType moduleType = module.ModuleType;
        if (moduleType != null)
        {
          ImageItem image = moduleType.MemberImage;
          if (image != null)
            return image;
        }

        // The fallback casts the wrapped module to AutomationObject, so it throws
        // InvalidCastException for a module that is not one.
        return GlobalImage.GetVirtual( (AutomationObject)( module ), "Image");
      }
    }

    public bool IsExemplarHead 
    {
      get { return module.IsExemplarHead; }
    }
    

    public bool IsModuleHead
    {
      get { return module.IsModuleHead; }
    }



    public RDomainModuleType ModuleType 
    {
      get 
      {
        // A missing module type stays null instead of being wrapped; otherwise the cast expects an
        // RDomainModuleType from CreateRemotableObject.
        if(module.ModuleType != null)
          return (RDomainModuleType)CreateRemotableObject(module.ModuleType);
        else
          return null;
      }

    }

    
    internal RDomainModule(IDomainModule module):
      base(module)
    {
      this.module = module;
    }    

    IDomainModuleType IDomainModule.ModuleType 
    {
      get 
      {
        return ModuleType;
      }
    }


    object IDomainModule.Image 
    {
      get 
      {
        return Image;
      }
      set 
      {
        throw new System.NotSupportedException("set_Image");
      }
    }

  }
}
