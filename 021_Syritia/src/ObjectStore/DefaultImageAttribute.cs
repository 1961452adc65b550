/*
 * Finds an Image or Icon and a display name for objects and types. Object lookups first try the
 * value of the property marked with this attribute. If that gives nothing, they fall back to the
 * object's interface type or runtime type, whose image comes from an embedded resource or the
 * Unknown resource. Two static dictionaries, shared by every caller, cache the per-type image and
 * the per-type marked property. Clear empties both caches.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using Resources = Syritia.ObjectStore.Properties.Resources;

namespace Syritia.ObjectStore
{
  [global::System.AttributeUsage(global::System.AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  public sealed class DefaultImageAttribute : global::System.Attribute
  {
    /// <summary>
    /// Maps a type to its resource image. Every type ends up with a non-null entry, because a
    /// missing or unsuitable resource is replaced by Resources.Unknown.
    /// </summary>
    public static object GetValue(Type type)
    {
      if (type == null) throw new ArgumentNullException(nameof(type));
      object image;
      // Every read is done under the lock, since a concurrent Add on a plain Dictionary is unsafe.
      lock (((ICollection)typeImageMapping).SyncRoot)
      {
        lock (((ICollection)typeImageMapping).SyncRoot)
        {
          if (!typeImageMapping.TryGetValue(type, out image))
          {
            if (type.IsInterface)
            {
              // Interface names lose their first character, so an interface named IFolder looks up
              // the resource "Folder".
              image = type.GetResourceImage(type.Name.Substring(1));
            }
            else
            {
              image = type.GetResourceImage(type.Name);
            }
            if (image == null || !(image is Image || image is Icon))
            {
              image = Resources.Unknown;
            }
            // Unknown is cached too, so a type without a resource is looked up at most once until
            // Clear runs.
            typeImageMapping.Add(type, image);
          }
        }
      }
      return image;
    }
    
    public static object GetValue(object obj)
    {
      object image = null;
      if (obj != null)
      {
        var propertyInfo = GetProperty(obj);
        if (propertyInfo != null)
        {
          image = propertyInfo.GetValue(obj, null);
          // An ImageItem is unwrapped to its Image. Any other value that is neither an Image nor
          // an Icon is dropped, so the type-based fallback below applies.
          if (image is ImageItem imageItem)
          {
            image = imageItem.Image;
          }
          else if (image != null && !(image is Image || image is Icon))
          {
            image = null;
          }
        }
        if (image == null)
        {
          // Domain objects always use their InterfaceType. Plain IObjects use theirs only when it
          // is non-null. Anything else uses its runtime type.
          if (obj is IDomainObject domainObject)
          {
            image = GetValue(domainObject.InterfaceType);
          }
          else if (obj is IObject objectObject && objectObject.InterfaceType != null)
          {
            image = GetValue(objectObject.InterfaceType);
          }
          else
          {
            image = GetValue(obj.GetType());
          }
        }
      }
      return image;
    }

    /// <summary>
    /// Types return their full name. An association role is first replaced by its supplier when the
    /// supplier is set, so later checks inspect the supplier.
    /// </summary>
    public static string GetName(object obj)
    {
      if (obj == null) return null;
      // ReSharper disable once ConvertIfStatementToSwitchStatement
      if (obj is Type type)
      {
        return type.FullName;
      }
      // ReSharper disable once InvertIf
      if (obj is IAssociationRoleObject associationRoleObject && associationRoleObject.Supplier != null)
      {
        obj = associationRoleObject.Supplier;
      }
      var propertyInfo = GetProperty(obj);
      if (propertyInfo != null)
      {
        string name = null;
        if (propertyInfo.GetValue(obj, null) is ImageItem imageItem)
        {
          name = imageItem.Name;
        }
        // Only a marked property holding an ImageItem with a non-null Name wins here. Any other
        // value falls through to the module and type checks.
        if (name != null)
        {
          return name;
        }
      }
      if (obj is IDomainModuleType domainModuleType)
      {
        return domainModuleType.Name;
      }
      if (obj is IDomainModule domainModule)
      {
        // A module without a module type is named by its own runtime type's full name.
        domainModuleType = domainModule.ModuleType;
        if (domainModuleType == null) return domainModule.GetType().FullName;
        return domainModuleType.Name;
      }
      if (obj is IDomainObject domainObject)
      {
        return domainObject.GetType().FullName;
      }
      if (obj is IModuleType objectModuleType)
      {
        return objectModuleType.Name;
      }
      // ReSharper disable once ConvertIfStatementToSwitchStatement
      if (obj is IModule objectModule)
      {
        objectModuleType = objectModule.ModuleType;
        if (objectModuleType == null) return objectModule.GetType().FullName;
        return objectModuleType.Name;
      }
      return obj.GetType().FullName;
    }

    /// <summary>
    /// Values other than null, an Image or an Icon are silently ignored. Only the first marked
    /// property that is writable is set. This path scans the properties directly and does not use
    /// the property cache.
    /// </summary>
    public static void SetValue(object obj, object value)
    {
      if (obj != null && (value == null || value is Image || value is Icon))
      {
        foreach (var propertyInfo in obj.GetType().GetProperties())
        {
          if (propertyInfo.IsDefined(typeof(DefaultImageAttribute), false) && propertyInfo.CanWrite)
          {
            propertyInfo.SetValue(obj, value, null);
            return;
          }
        }
      }
    }
    
    /// <summary>
    /// Both caches are emptied, so the next lookups recompute resources and marked properties.
    /// </summary>
    public static void Clear()
    {
      typeImageMapping.Clear();
      typePropertyMapping.Clear();
    }
    
    /// <summary>
    /// Returns the first marked property in GetProperties order, ignoring marks declared only on
    /// base-class properties. When no property is marked, null is cached for that type, so the scan
    /// runs once per runtime type.
    /// </summary>
    private static PropertyInfo GetProperty(object obj)
    {
      PropertyInfo propertyInfo;
      lock (((ICollection)typePropertyMapping).SyncRoot)
      {
        lock (((ICollection)typePropertyMapping).SyncRoot)
        {
          if (!typePropertyMapping.TryGetValue(obj.GetType(), out propertyInfo))
          {
            foreach (var pi in obj.GetType().GetProperties())
            {
              if (pi.IsDefined(typeof(DefaultImageAttribute), false))
              {
                propertyInfo = pi;
                break;
              }
            }
            typePropertyMapping.Add(obj.GetType(), propertyInfo);
          }
        }
      }
      return propertyInfo;
    }
    
    /// <summary>
    /// Keyed by the type passed to GetValue(Type), which can be an interface or a runtime type.
    /// </summary>
    private static readonly Dictionary<Type, object> typeImageMapping = new Dictionary<Type, object>();
    /// <summary>
    /// Keyed by runtime type. Null values are kept on purpose and mean "no marked property".
    /// </summary>
    private static readonly Dictionary<Type, PropertyInfo> typePropertyMapping = new Dictionary<Type, PropertyInfo>();
  }
}
