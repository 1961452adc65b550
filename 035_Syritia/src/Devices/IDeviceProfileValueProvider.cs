namespace Syritia.Devices
{
    /// <summary>
    /// A provider is configured by DeviceProfileValueProviderConfiguration for the attributes
    /// listed in AttributeNames.
    /// </summary>
    public interface IDeviceProfileValueProvider
    {
        /// <summary>
        /// Update the value of the given attribute for a given device profile.
        /// </summary>
        /// <param name="deviceProfile">
        /// The device profile for which the attribute value should be updated.
        /// </param>
        /// <param name="attributeName">
        /// The name of the attribute to be updated.
        /// </param>
        void UpdateValue(IDeviceProfile deviceProfile, string attributeName);
    }
}
