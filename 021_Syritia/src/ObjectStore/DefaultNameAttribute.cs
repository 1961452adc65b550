/*
 * Reads and writes an object's display name through the first string property marked with this
 * attribute. Reading falls back to OnEmpty when the marked value is null or empty. Writing falls
 * back to the IDomainObject or IObject name when no writable marked property exists. A domain
 * object whose parent is neither null nor a folder is renamed through the parent's list instead.
 * The culture variants look up public methods named "Get" or "Set" plus the property name.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using System;
using System.Globalization;
using System.Reflection;

namespace Syritia.ObjectStore
{
  [global::System.AttributeUsage(global::System.AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
  public sealed class DefaultNameAttribute : global::System.Attribute
  {
    [Obsolete("Instead, use extension method 'Syritia.ObjectStore." + nameof(ObjectStoreExtensions) + "." + nameof(ObjectStoreExtensions.DefaultName) + "()'")]
    public static string GetValue(object obj)
    {
      if (obj != null)
      {
        string value = null;
        foreach (var propertyInfo in obj.GetType().GetProperties())
        {
          if (propertyInfo.IsDefined(typeof(DefaultNameAttribute), false) && propertyInfo.PropertyType == typeof(string))
          {
            value = propertyInfo.GetValue(obj, null) as string;
            break;
          }
        }
        if (string.IsNullOrEmpty(value))
        {
          value = OnEmpty(obj);
        }
        return value;
      }
      return null;
    }

    [Obsolete("Instead, use extension method 'Syritia.ObjectStore." + nameof(ObjectStoreExtensions) + "." + nameof(ObjectStoreExtensions.SetDefaultName) + "(string value)'")]
    public static void SetValue(object obj, string value)
    {
      if (obj != null)
      {
        foreach (var propertyInfo in obj.GetType().GetProperties())
        {
          if (propertyInfo.IsDefined(typeof(DefaultNameAttribute), false) && propertyInfo.PropertyType == typeof(string) && propertyInfo.CanWrite)
          {
            propertyInfo.SetValue(obj, value, null);
            return;
          }
        }
        if (obj is IDomainObject domainObject && !string.IsNullOrEmpty(value))
        {
          // Objects at the root or inside a folder hold their name directly.
          if (domainObject.Parent == null || domainObject.Parent is IFolder)
          {
            domainObject.Name = value;
          }
          else
          {
            // Contained objects carry names like "Items#Alpha". Splitting gives "Items", which is
            // resolved as a property of the parent's interface type. If that property holds an
            // editable IDomainObjectList, the list renames the entry. Names without '#' are left
            // unchanged.
            var name = domainObject.Name.Split('#');
            if (name.Length > 1)
            {
              var propertyInfo = ObjectStoreExtensions.Property(domainObject.Parent.InterfaceType, name[0]);
              if (propertyInfo != null)
              {
                var propertyValue = propertyInfo.GetValue(domainObject.Parent, null);
                if (propertyValue is IDomainObjectList domainObjectList && domainObjectList.AllowEdit)
                {
                  domainObjectList.Rename(domainObject, value);
                }
              }
            }
          }
        }
        else if (obj is IObject objectObject && !string.IsNullOrEmpty(value))
        {
          objectObject.Name = value;
        }
      }
    }
    
    /// <summary>
    /// For a marked property named Caption, the public method GetCaption is invoked with the
    /// culture as its only argument. If that call throws, the plain property value is used instead.
    /// Only the first marked property is considered either way.
    /// </summary>
    public static string GetValue(object obj, CultureInfo culture)
    {
      if (obj != null)
      {
        string value = null;
        foreach (var propertyInfo in obj.GetType().GetProperties())
        {
          if (propertyInfo.IsDefined(typeof(DefaultNameAttribute), false) && propertyInfo.PropertyType == typeof(string))
          {
            var getMethod = obj.GetType().GetMethod("Get" + propertyInfo.Name);
            if (getMethod != null)
            {
              var parameters = new object[] { culture };
              try
              {
                value = getMethod.Invoke(obj, parameters) as string;
              }
              catch
              {
                value = propertyInfo.GetValue(obj, null) as string;
              }
              break;
            }
            value = propertyInfo.GetValue(obj, null) as string;
            break;
          }
        }
        if (string.IsNullOrEmpty(value))
        {
          value = OnEmpty(obj);
        }
        return value;
      }
      return null;
    }

    [Obsolete("No longer supported")]
    public static void SetValue(object obj, CultureInfo culture, string value)
    {
      if (obj != null)
      {
        foreach (var propertyInfo in obj.GetType().GetProperties())
        {
          if (propertyInfo.IsDefined(typeof(DefaultNameAttribute), false) && propertyInfo.PropertyType == typeof(string))
          {
            var setMethod = obj.GetType().GetMethod("Set" + propertyInfo.Name);
            var parameters = new object[] { culture, value };
            try
            {
              setMethod.Invoke(obj, parameters);
            }
            catch
            {
              /* Ignore */
            }
            break;
          }
        }
      }
    }
    
    /// <summary>
    /// For a domain object, drops everything up to the first '#', so "Items#Alpha" gives "Alpha". A
    /// name without '#', or ending in '#' such as "Items#", is returned whole.
    /// </summary>
    private static string OnEmpty(object obj)
    {
      if (obj is IDomainObject domainObject)
      {
        var name = domainObject.Name;
        var index = name.IndexOf('#');
        if (index >= 0 && index < name.Length - 1)
        {
          name = name.Substring(index + 1);
        }
        return name;
      }
      if (obj is IObject objectObject)
      {
        return objectObject.Name;
      }
      return obj.ToString();
    }
  }
}
