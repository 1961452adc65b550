using System;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Forced values stay in effect in the device until they are unforced, so UnforceAll is the way
    /// to clear every one of them at once.
    /// </summary>
    public interface IForceService
    {
        /// <summary>
        /// Initializes an asynchronous call for deleting all forced variables in the device.
        /// </summary>
        /// <param name="callback">The callback delegate.</param>
        /// <param name="state">User defined state information</param>
        /// <returns>Returns an <see cref="IAsyncResult"/> that references the asynchronous operation.</returns>
        IAsyncResult BeginUnforceAll(AsyncCallback callback, object state);

        /// <summary>
        /// Completes an asynchronous operation for deleting all forced variables in the device.
        /// </summary>
        /// <param name="asyncResult">The state object that was return from <see cref="BeginUnforceAll"/>.</param>
        void EndUnforceAll(IAsyncResult asyncResult);

        /// <summary>
        /// Initializes an asynchronous call for forcing a variable.
        /// </summary>
        /// <param name="variableName">Variable to force.</param>
        /// <param name="value">Value to force variable to.</param>
        /// <param name="callback">The callback delegate.</param>
        /// <param name="state">User defined state information</param>
        /// <returns>Returns an <see cref="IAsyncResult"/> that references the asynchronous operation.</returns>
        IAsyncResult BeginForceVariable(string variableName, object value, AsyncCallback callback, object state);

        /// <summary>
        /// Completes an asynchronous operation for forcing a variable.
        /// </summary>
        /// <param name="asyncResult">The state object that was return from <see cref="BeginForceVariable"/>.</param>
        void EndForceVariable(IAsyncResult asyncResult);

        /// <summary>
        /// Initializes an asynchronous call for unforcing a variable.
        /// </summary>
        /// <param name="variableName">Variable to unforce.</param>
        /// <param name="callback">The callback delegate.</param>
        /// <param name="state">User defined state information</param>
        /// <returns>Returns an <see cref="IAsyncResult"/> that references the asynchronous operation.</returns>
        IAsyncResult BeginUnforceVariable(string variableName, AsyncCallback callback, object state);

        /// <summary>
        /// Completes an asynchronous operation for unforcing a variable.
        /// </summary>
        /// <param name="asyncResult">The state object that was return from <see cref="BeginUnforceVariable"/>.</param>
        void EndUnforceVariable(IAsyncResult asyncResult);

        /// <summary>
        /// Initializes an asynchronous call for reading list of forced variables.
        /// </summary>
        /// <param name="callback">The callback delegate.</param>
        /// <param name="state">User defined state information</param>
        /// <returns>Returns an <see cref="IAsyncResult"/> that references the asynchronous operation.</returns>
        IAsyncResult BeginReadForceList(AsyncCallback callback, object state);

        /// <summary>
        /// Completes an asynchronous operation for reading list of forced variables.
        /// </summary>
        /// <param name="asyncResult">The state object that was return from <see cref="BeginReadForceList"/>.</param>
        void EndReadForceList(IAsyncResult asyncResult);

        /// <summary>
        /// Gets a value that represents all forced variables in the device.
        /// </summary>
        IForcedValueCollection ForcedVariables { get; }

        /// <summary>
        /// Sets instance path mapper
        /// </summary>
        /// <param name="mapper">Instance path mapper</param>
        void SetInstancePathMapper(IInstancePathMapper mapper);

        /// <summary>
        /// Occurs when the variable list is changed in the device.
        /// </summary>
        event EventHandler ForcedVariablesChanged;
    }
}
