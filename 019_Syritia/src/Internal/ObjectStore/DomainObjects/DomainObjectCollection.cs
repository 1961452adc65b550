/*
 * Abstract collection that is also its own enumerator. GetEnumerator returns the instance itself,
 * and a subclass supplies Current, MoveNext and Reset. Every enumeration shares the instance's
 * single position, and whether a second pass restarts depends on the subclass.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
    /// <summary>
    /// Provides enumeration support for a sequential collection of generic parameter types.
    /// </summary>
    public abstract class DomainObjectCollection<T> :
        IEnumerable<T>, IEnumerator<T> where T : IDomainObject
    {
        #region Abstract Methods

        public abstract T Current { get; }
        public abstract bool MoveNext();
        public abstract void Reset();

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion // Abstract Methods

        #region IDisposable

        /// <summary>
        /// foreach disposes the enumerator, which here is the collection itself. Subclasses release
        /// resources by overriding Dispose(bool), and the finalizer is suppressed once disposal has
        /// run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~DomainObjectCollection()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing) { }

        #endregion // IDisposable

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this;
        }

        #endregion
    }
}
