/*
 * Event data describing what a transaction did to the object store. It lists the created, removed,
 * changed and overridden objects both as IObject and as IDomainObject. No snapshot is taken: every
 * property read queries the transaction again. The inverse flag switches all eight collection
 * properties to the transaction's inverse sets.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore
{
  public class ObjectStoreChangeEventArgs : EventArgs
  {
    /// <summary>
    /// The transaction is kept and queried on each access, so results reflect its state at read
    /// time.
    /// </summary>
    private ITransaction transaction;

    /// <summary>
    /// When true, each collection property returns the transaction's inverse view instead of the
    /// direct one.
    /// </summary>
    private bool inverse;

    public ICollection<IObject> CreatedObjects
    {
      get
      {
        return inverse ? transaction.GetInverseCreatedObjects() : transaction.GetCreatedObjects();
      }
    }

    public ICollection<IObject> RemovedObjects
    {
      get
      {
        return inverse ? transaction.GetInverseRemovedObjects() : transaction.GetRemovedObjects();
      }
    }

    public ICollection<IObject> ChangedObjects
    {
      get
      {
        return inverse ? transaction.GetInverseChangedObjects() : transaction.GetChangedObjects();
      }
    }

    public IDictionary<IObject, IObject> OverriddenObjects
    {
      get
      {
        return inverse ? transaction.GetInverseOverridenObjects() : transaction.GetOverridenObjects();
      }
    }

    public ICollection<IDomainObject> CreatedDomainObjects
    {
      get
      {
        return inverse ? transaction.GetInverseCreatedDomainObjects() : transaction.GetCreatedDomainObjects();
      }
    }

    public ICollection<IDomainObject> RemovedDomainObjects
    {
      get
      {
        return inverse ? transaction.GetInverseRemovedDomainObjects() : transaction.GetRemovedDomainObjects();
      }
    }

    public ICollection<IDomainObject> ChangedDomainObjects
    {
      get
      {
        return inverse ? transaction.GetInverseChangedDomainObjects() : transaction.GetChangedDomainObjects();
      }
    }

    public IDictionary<IDomainObject, IDomainObject> OverriddenDomainObjects
    {
      get
      {
        return inverse ? transaction.GetInverseOverridenDomainObjects() : transaction.GetOverridenDomainObjects();
      }
    }

    /// <summary>
    /// Forwards straight to the transaction and does not take the inverse flag into account.
    /// </summary>
    public IList<T> Select<T>(string propertyName) where T : class
    {
      return transaction.Select<T>(propertyName);
    }

    /// <summary>
    /// The transaction is not checked for null here. It is first dereferenced by whichever property
    /// or Select is read.
    /// </summary>
    public ObjectStoreChangeEventArgs(ITransaction transaction, bool inverse)
    {
      this.transaction = transaction;
      this.inverse = inverse;
    }
  }
}
