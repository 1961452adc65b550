namespace Syritia.Devices
{
    /// <summary>
    /// Implemented by DeviceProfileValueCollection, whose CombineWith merges two collections.
    /// </summary>
    public interface IDeviceProfileValue
    {
        /// <summary>
        /// Combine two values into one.
        /// </summary>
        /// <param name="value">
        /// The value to combine with the current one.
        /// </param>
        /// <returns>
        /// Returns the result of the combined values.
        /// </returns>
        object CombineWith(object value);
    }
}
