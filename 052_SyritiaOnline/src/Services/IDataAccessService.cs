using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Service for accessing IEC varibales
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("IDataAccessService is obsolete use IDataAccessService2 instead", true)]
    public interface IDataAccessService
    {
        /// <summary>
        /// Sets instance path mapper
        /// </summary>
        /// <param name="mapper">Instance path mapper</param>
        void SetInstancePathMapper(IInstancePathMapper mapper);

        /// <summary>
        /// Initializes an asynchronous call
        /// </summary>
        /// <param name="items">Instance variable paths to read or expr paths</param>
        /// <param name="callback">The callback delegate</param>
        /// <param name="state">User defined state information</param>
        /// <returns>Returns an <see cref="IAsyncResult"/> that references the asynchronous operation</returns>
        IAsyncResult BeginReadVariables(string[] items, AsyncCallback callback, object state);

        /// <summary>
        /// Completes an asynchronous call for reading variables
        /// </summary>
        /// <param name="asyncResult">Asynchronous result to wait for</param>
        /// <returns>Variable values</returns>
        IOnlineValue[] EndReadVariables(IAsyncResult asyncResult);

        /// <summary>
        /// Initializes an asynchronous call
        /// </summary>
        /// <param name="items">Instance variable paths to write or expr paths</param>
        /// <param name="values">Instance variable values to write</param>
        /// <param name="callback">The callback delegate</param>
        /// <param name="state">User defined state information</param>
        /// <returns>Returns an <see cref="IAsyncResult"/> that references the asynchronous operation</returns>
        IAsyncResult BeginWriteVariables(string[] items, object[] values, AsyncCallback callback, object state);

        /// <summary>
        /// Completes an asynchronous call for writing variables
        /// </summary>
        /// <param name="asyncResult">Asynchronous result to wait for</param>
        void EndWriteVariables(IAsyncResult asyncResult);

        /// <summary>
        /// Create a subscription.
        /// </summary>
        /// <param name="name">The name of the group.</param>
        /// <returns>An <see cref="IOnlineSubscription"/>.</returns>
        IOnlineSubscription CreateSubscription(string name);

        /// <summary>
        /// All available subscription objects.
        /// </summary>
        IDictionary<string, IOnlineSubscription> Subscriptions { get; }
    }
}
