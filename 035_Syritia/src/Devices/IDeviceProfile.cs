using System;
using System.Collections.Generic;

namespace Syritia.Devices
{
    /// <summary>
    /// Defines how a profile is updated: by asking the user, automatically, or manually.
    /// </summary>
    public enum UpdateType
    {
        AskUser,
        Automatic,
        Manual
    }

    /// <summary>
    /// Values may be persistent, meaning stored in the profile, or transient. Changing can veto a
    /// change before it happens, and Changed reports it afterwards.
    /// </summary>
    public interface IDeviceProfile
    {
        /// <summary>
        /// Get or set the name of the device profile.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Get the version of the device profile.
        /// </summary>
        Version Version { get; }


        /// <summary>
        /// Get the description of the device profile.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Get or set the update type.
        /// </summary>
        UpdateType UpdateType { get; set; }

        /// <summary>
        /// Get or set the parent device profile.
        /// </summary>
        IDeviceProfile Parent { get; set; }

        /// <summary>
        /// Return the list of all attribute names.
        /// </summary>
        /// <returns>
        /// Returns an enumerator to all available attribute names.
        /// </returns>
        IEnumerable<string> GetAttributeNames();

        /// <summary>
        /// Get the value of a given attribute.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the attribute value.
        /// </typeparam>
        /// <param name="attributeName">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// The value of the given attribute.
        /// </returns>
        T GetValue<T>(string attributeName);

        /// <summary>
        /// Set the value of a given attribute without changing the persistent flag.
        /// </summary>
        /// <param name="attributeName">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The new value of the attribute.
        /// </param>
        void SetValue(string attributeName, object value);

        /// <summary>
        /// Set the value of a given attribute.
        /// </summary>
        /// <param name="attributeName">
        /// The name of the attribute.
        /// </param>
        /// <param name="value">
        /// The new value of the attribute.
        /// </param>
        /// <param name="persistent">
        /// If true the value should be stored in the device profile,
        /// otherwise the value is transient only.
        /// </param>
        void SetValue(string attributeName, object value, bool persistent);

        /// <summary>
        /// Check if a value for the given attribute exists.
        /// </summary>
        /// <param name="attributeName">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// True if the value exists, false otherwise.
        /// </returns>
        bool ExistsValue(string attributeName);

        /// <summary>
        /// Check if the value of the given attribute is persistent, i.e.
        /// stored within the device profile.
        /// </summary>
        /// <param name="attributeName">
        /// The name of the attribute.
        /// </param>
        /// <returns>
        /// Returns true if the value is stored within the device profile,
        /// false otherwise.
        /// </returns>
        bool IsValuePersistent(string attributeName);

        /// <summary>
        /// Remove the value for the given attribute.
        /// </summary>
        /// <param name="attributeName">
        /// The name of the attribute.
        /// </param>
        void RemoveValue(string attributeName);

        /// <summary>
        /// Remove all values from the device profile.
        /// </summary>
        void RemoveAllValues();

        /// <summary>
        /// Copy the device profile folder including all files to the
        /// given destination path.
        /// </summary>
        /// <param name="destinationPath">
        /// The path to where the resource folder should be copied to.
        /// </param>
        void CopyFiles(string destinationPath);

        /// <summary>
        /// Register to get notified when a value will be changed.
        /// </summary>
        event System.EventHandler<System.ComponentModel.CancelEventArgs> Changing;

        /// <summary>
        /// Register to get notified when a value was changed.
        /// </summary>
        event System.EventHandler<System.EventArgs> Changed;

        /// <summary>
        /// Determine if any changes have been made.
        /// </summary>
        bool IsChanged
        {
            get;
        }

    }
}
