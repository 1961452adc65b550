using System;
using System.Collections.Generic;
using System.IO;

namespace Syritia.Devices
{
    /// <summary>
    /// Device manager service.
    /// </summary>
    public interface IDeviceManagerService
    {
        /// <summary>
        /// Get or set the flag for simulation mode.
        /// </summary>
        bool SimulationModeEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Register to get notified when the simulation mode flag is set.
        /// </summary>
        event EventHandler<EventArgs> SimulationModeEnabledChanged;

        /// <summary>
        /// Return all device type names.
        /// </summary>
        /// <returns>
        /// Returns all device type names.
        /// </returns>
        IEnumerable<string> GetAllDeviceTypeNames();

        /// <summary>
        /// Return the basic device profile for the given version of a device type.
        /// </summary>
        /// <param name="deviceTypeName">
        /// The device type name.
        /// </param>
        /// <param name="version">
        /// The version of the device.
        /// </param>
        /// <returns>
        /// Device profile basic based on typename and version.
        /// </returns>
        IDeviceProfile GetDeviceTypeProfile(string deviceTypeName, Version version);

        /// <summary>
        /// Return the basic device profile for the given version of a device type.
        /// </summary>
        /// <param name="deviceTypeName">
        /// The device type name.
        /// </param>
        /// <param name="version">
        /// The version of the device.
        /// </param>
        /// <returns>
        /// Device profile basic based on typename and version.
        /// </returns>
        IDeviceProfile GetDeviceTypeProfile(string deviceTypeName, string version);

        /// <summary>
        /// Return all device type profiles for the given device type name.
        /// </summary>
        /// <param name="deviceTypeName">
        /// The device type name.
        /// </param>
        /// <returns>
        /// Returns all device type profiles for the given device type name.
        /// </returns>
        IList<IDeviceProfile> GetAllDeviceTypeProfiles(string deviceTypeName);

        /// <summary>
        /// Check if a valid device profile is available for the given device type.
        /// </summary>
        /// <param name="deviceTypeName">
        /// The device type name.
        /// </param>
        /// <returns>True if a valid device profile is available, false otherwise.</returns>
        bool ExistsDeviceTypeProfile(string deviceTypeName);

        /// <summary>
        /// Check if a valid device profile is available for the given version of a device type.
        /// </summary>
        /// <param name="deviceTypeName">
        /// The device type name.
        /// </param>
        /// <param name="version">
        /// The version of the device.
        /// </param>
        /// <returns>True if a valid device profile is available, false otherwise.</returns>
        bool ExistsDeviceTypeProfile(string deviceTypeName, Version version);

        /// <summary>
        /// Check if a valid device profile is available for the given version of a device type.
        /// </summary>
        /// <param name="deviceTypeName">
        /// The device type name.
        /// </param>
        /// <param name="version">
        /// The version of the device.
        /// </param>
        /// <returns>True if a valid device profile is available, false otherwise.</returns>
        bool ExistsDeviceTypeProfile(string deviceTypeName, string version);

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

        /// <summary>
        /// Add a device instance profile to the device manager.
        /// </summary>
        /// <param name="textReader">
        /// The text reader to read the device profile from.
        /// </param>
        /// <returns>
        /// The device profile that was added to the device manager.
        /// </returns>
        IDeviceProfile AddDeviceInstanceProfile(TextReader textReader);

        /// <summary>
        /// Create a device instance profile for the given device instance.
        /// </summary>
        /// <param name="deviceInstanceName">
        /// The device instance name.
        /// </param>
        /// <param name="deviceType">
        /// The device type name.
        /// </param>
        /// <returns>
        /// Newly created device instance profile.
        /// </returns>
        IDeviceProfile CreateDeviceInstanceProfile(string deviceInstanceName, string deviceType);

       /// <summary>
        /// Create a device instance profile for the given device instance.
        /// </summary>
        /// <param name="deviceInstanceName">
        /// The device instance name.
        /// </param>
        /// <param name="deviceType">
        /// The device type name.
        /// </param>
        /// <param name="version">
        /// The version of the device.
        /// </param>
        /// <returns>
        /// Newly created device instance profile.
        /// </returns>
        IDeviceProfile CreateDeviceInstanceProfile(string deviceInstanceName, string deviceType, Version version);

       /// <summary>
        /// Create a device instance profile for the given device instance.
        /// </summary>
        /// <param name="deviceInstanceName">
        /// The device instance name.
        /// </param>
        /// <param name="deviceType">
        /// The device type name.
        /// </param>
        /// <param name="version">
        /// The version of the device.
        /// </param>
        /// <returns>
        /// Newly created device instance profile.
        /// </returns>
        IDeviceProfile CreateDeviceInstanceProfile(string deviceInstanceName, string deviceType, string version);

        /// <summary>
        /// Remove the given device instance profile from the device manager.
        /// </summary>
        /// <param name="deviceInstanceProfile">
        /// The device instance profile to remove.
        /// </param>
        void RemoveDeviceInstanceProfile(IDeviceProfile deviceInstanceProfile);

        /// <summary>
        /// Remove the device instance profile with the given name from the device manager.
        /// </summary>
        /// <param name="deviceInstanceName">
        /// The device instance name.
        /// </param>
        void RemoveDeviceInstanceProfile(string deviceInstanceName);

        /// <summary>
        /// Remove all device instance profiles from the current device manager.
        /// </summary>
        void RemoveAllDeviceInstanceProfiles();

        /// <summary>
        /// Write the given device profile to the given text writer.
        /// </summary>
        /// <param name="textWriter">
        /// The text writer to which the device profile is written to.
        /// </param>
        /// <param name="deviceProfile">
        /// The device profile to write.
        /// </param>
        void WriteDeviceProfile(TextWriter textWriter, IDeviceProfile deviceProfile);
    }
}
