/*
 * Entry point for remoting clients: a MarshalByRefObject with a public parameterless constructor.
 * Its Solution, GlobalStringPool and DomainObjectManager properties build wrappers around the
 * parts of one store held in a static field. The host must assign RObjectStore.ObjectStore before
 * any of these properties is first read, because each getter dereferences that field. The wrappers
 * are then created on first access and cached per instance. The explicit IObjectStore members for
 * the solution, string pool and domain object manager return the same cached wrappers.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using System.Runtime.Serialization;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStore.DomainObjects.Remoting
{
  ///<summary>
  /// Public Proxy class for the <see cref="IObjectStore"/> interface.
  ///</summary>
  ///
  /// <remarks>
  /// <para>
  /// <see cref="RObjectStore"/> implements the 
  /// <see cref="IObjectStore"/>.
  /// </para>
  /// </remarks>
  /// 
  public class RObjectStore: 
    MarshalByRefObject,
    IObjectStore
  {
    
    /// <summary>
    /// Static, so every RObjectStore instance in the application domain wraps the same store.
    /// Assigning it affects only instances whose wrappers have not yet been built.
    /// </summary>
    static IObjectStore objectStore;
    /// <summary>
    /// Lazily built wrapper caches; once created, each one stays for the life of this instance.
    /// </summary>
    RSolution solution;
    RGlobalStringPool stringPool;
    RDomainObjectManager domainObjectManager;

    public static IObjectStore ObjectStore 
    { 
      get 
      { 
        return objectStore; 
      }
      set 
      {
        objectStore = value;
      }
    }



    public RSolution Solution 
    {
      get 
      { 
        // The first read builds the wrapper from the current static store. If ObjectStore is still
        // null, reading objectStore.Solution throws NullReferenceException and nothing is cached,
        // so a later read after the store is set succeeds.
        if( solution == null)
          solution = new RSolution(objectStore.Solution);
        
        return solution;
      }
    }

    public RGlobalStringPool GlobalStringPool 
    {
      get 
      { 
        // Same lazy pattern. A store swapped in through the static setter after this first read is
        // not seen, because the cached wrapper still holds the earlier pool.
        if( stringPool == null)
          stringPool = new RGlobalStringPool(objectStore.GlobalStringPool);
        
        return stringPool;
      }
    }
    public RDomainObjectManager DomainObjectManager 
    {
      get 
      { 
        // Same lazy creation; this cached wrapper is also what the explicit
        // IObjectStore.DomainObjectManager returns.
        if( domainObjectManager == null)
          domainObjectManager = new RDomainObjectManager(objectStore.DomainObjectManager);

        return domainObjectManager;
      }
    }

    /// <summary>
    /// Takes no arguments and sets nothing; all state comes from the static store when a property
    /// is first read.
    /// </summary>
    public RObjectStore()
    {
    }
    
    /// <summary>
    /// Does nothing and returns, so the call succeeds whenever the instance can be reached.
    /// </summary>
    public void Ping()
    {
    }

    event EventHandler<ObjectStoreChangeEventArgs> IObjectStore.ObjectStoreChanging 
    {
      add 
      {
        throw new Exception("The method or operation is not implemented.");
      }
      remove 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }
    event EventHandler<ObjectStoreChangeEventArgs> IObjectStore.ObjectStoreChanged 
    {
      add 
      {
        throw new Exception("The method or operation is not implemented.");
      }
      remove 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }

    event EventHandler<CreatingDomainObjectEventArgs> IObjectStore.CreatingDomainObject 
    {
      add 
      {
        throw new Exception("The method or operation is not implemented.");
      }
      remove 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }
    event EventHandler<EventArgs> IObjectStore.TransactionDomainChanged
    {
      add 
      {
        throw new Exception("The method or operation is not implemented.");
      }
      remove 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }


    /// <summary>
    /// Interface members return the public cached wrappers, so both views share one wrapper
    /// instance.
    /// </summary>
    ISolution IObjectStore.Solution 
    {
      get 
      {
        return Solution;
      }
    }


    IClipboardManager IObjectStore.ClipboardManager 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }

    IGlobalStringPool IObjectStore.GlobalStringPool 
    {
      get 
      {
        return GlobalStringPool;
      }
    }

    ITransactionDomain IObjectStore.CurrentTransactionDomain 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
      set 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }

    ICatalogRegistry IObjectStore.CatalogRegistry 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }

    ObjectStoreConfiguration IObjectStore.Configuration 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }
    Syritia.ObjectStore.Model.IObjectManager IObjectStore.ObjectManager 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }
    IDomainObjectManager IObjectStore.DomainObjectManager 
    {
      get 
      {
        return DomainObjectManager;
      }
    }

    ITransactionDomain IObjectStore.CreateTransactionDomain()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    T IObjectStore.GetService<T>()
    {
      throw new Exception("The method or operation is not implemented.");
    }


    IMessageHandler IObjectStore.MessageHandler 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }
    
    IRecorder IObjectStore.Recorder 
    {
      get 
      {
        throw new Exception("The method or operation is not implemented.");
      }
    }
    void IObjectStore.Validate(bool repair)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Dispose does nothing; the cached wrappers and the static store are left as they are.
    /// </summary>
    void IDisposable.Dispose()
    {
    }
  }
}
