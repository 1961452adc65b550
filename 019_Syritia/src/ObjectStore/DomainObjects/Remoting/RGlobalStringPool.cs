/*
 * Wraps the global string pool for remoting as a MarshalByRefObject. The items, cultures, data
 * containers, default culture and Contains check are read from the wrapped IGlobalStringPool.
 * Setting DefaultCulture and calling Load throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using System.Globalization;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  /// <summary>
  /// Public Proxy class for the <see cref="IGlobalStringPool"/> interface.
  /// </summary>
  /// <seealso cref="IGlobalStringPool"/>

  //
  // Remotable version of the IGlobalStringPool interface
  //
  
  public class RGlobalStringPool : MarshalByRefObject, IGlobalStringPool
  {
    IGlobalStringPool stringPool;

    internal RGlobalStringPool( IGlobalStringPool stringPool)
    {
      this.stringPool = stringPool;
    }

    /// <summary>
    /// Returns what the pool's Items gives, without wrapping; each inner array holds culture and
    /// string pairs.
    /// </summary>
    public KeyValuePair<CultureInfo, string>[][] Items 
    {
      get { return stringPool.Items; }
    }

    public CultureInfo DefaultCulture 
    {
      get 
      {
        return stringPool.DefaultCulture;
      }
      set 
      {
        throw new NotSupportedException("set_DefaultCulture");
      }
    }


    public CultureInfo[] Cultures 
    {
      get { return stringPool.Cultures; }
    }

    public string[] DataContainers 
    {
      get { return stringPool.DataContainers; }
    }
    
    public void Load(KeyValuePair<CultureInfo, string>[] value)
    {
      throw new System.NotSupportedException("Load");
    }

    
    /// <summary>
    /// The value is passed unchanged to the wrapped pool, which decides whether it matches.
    /// </summary>
    public bool Contains(KeyValuePair<CultureInfo, string>[] value)
    {
      return stringPool.Contains(value);
    }

    

  }
}
