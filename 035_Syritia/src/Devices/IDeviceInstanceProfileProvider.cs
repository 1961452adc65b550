using System.Collections.Generic;

namespace Syritia.Devices
{
    /// <summary>
    /// Exposes the instance-profile subset of the members of IDeviceManagerService.
    /// </summary>
    public interface IDeviceInstanceProfileProvider
    {
        /// <summary>
        /// Return all device instance names.
        /// </summary>
        /// <returns>
        /// Returns all device instance names.
        /// </returns>
        IEnumerable<string> GetAllDeviceInstanceNames();

        /// <summary>
        /// Return the basic device profile for the given device instance.
        /// </summary>
        /// <param name="deviceInstanceName">
        /// The device instance name.
        /// </param>
        /// <returns>
        /// Returns the basic device profile for the given device instance.
        /// </returns>
        IDeviceProfile GetDeviceInstanceProfile(string deviceInstanceName);

        /// <summary>
        /// Check if a valid device profile is available for the given device instance.
        /// </summary>
        /// <param name="deviceInstanceName">
        /// The device instance name.
        /// </param>
        /// <returns>True if a valid device profile is available, false otherwise.</returns>
        bool ExistsDeviceInstanceProfile(string deviceInstanceName);
    }
}
