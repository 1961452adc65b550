using System;
using System.Collections.Generic;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Identity properties are typed shortcuts for attributes that StandardDeviceAttributes also
    /// lists.
    /// </summary>
    public interface IDeviceInfoService
    {
        string Manufacturer { get; }

        string ProductName { get; }

        string RuntimeType { get; }

        string HardwareVersion { get; }

        string FirmwareVersion { get; }

        /// <summary>
        /// Maps each attribute id that the device supports to its name.
        /// </summary>
        IDictionary<short, string> SupportedAttributes { get; }

        /// <summary>
        /// The result list holds one value per requested id, in the same order.
        /// </summary>
        IList<object> GetAttributes(short[] attributeIds);

        /// <summary>
        /// attributeIds and values are parallel arrays and must have the same length.
        /// </summary>
        void SetAttributes(short[] attributeIds, object[] values);

        object GetAttribute(short attributeId);

        void SetAttribute(short attributeId, object value);

        /// <summary>
        /// Reads one or more attributes from the device.
        /// </summary>
        /// <param name="attributeIds">Attribute Ids to read</param>
        /// <param name="callback">The callback delegate</param>
        /// <param name="state">User defined state information</param>
        /// <returns>Returns an <see cref="IAsyncResult"/> that references the asynchronous operation.</returns>
        IAsyncResult BeginGetAttributes(short[] attributeIds, AsyncCallback callback, object state);

        /// <summary>
        /// Completes an asynchronous operation for reading attributes.
        /// </summary>
        /// <param name="asyncResult">Asynchronous result to wait for.</param>
        /// <returns>List of attribute values</returns>
        IList<object> EndGetAttributes(IAsyncResult asyncResult);

        /// <summary>
        /// Writes one or more attributes in the device.
        /// </summary>
        /// <param name="attributeIds">Attribute Ids to write</param>
        /// <param name="values">Values to write</param>
        /// <param name="callback">The callback delegate</param>
        /// <param name="state">User defined state information</param>
        /// <returns>Returns an <see cref="IAsyncResult"/> that references the asynchronous operation.</returns>
        IAsyncResult BeginSetAttributes(short[] attributeIds, object[] values, AsyncCallback callback, object state);

        /// <summary>
        /// Completes an asynchronous operation for writing attributes
        /// </summary>
        void EndSetAttributes(IAsyncResult asyncResult);

        /// <summary>
        /// Update rate of the device information.
        /// </summary>
        int UpdateRate { get; set; }
    }
}
