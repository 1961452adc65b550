using System;
using System.Globalization;
using Syritia.Devices;
using System.ComponentModel;
using Syritia.Compiler.Model;

namespace Syritia.Compiler
{
    /// <summary>
    /// Stores information about a library/native.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class AssemblyInformation
    {
        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="name">The name of the library/native.</param>
        /// <param name="version">The version of the library/native.</param>
        /// <param name="isNative">Indicates whether the given name identifies a native library.</param>
        public AssemblyInformation(string name, Version version, bool isNative)
        {
            // The setters are private, so all three values stay fixed after construction.
            Name = name;
            Version = version;
            IsNative = isNative;
        }

        /// <summary>
        /// The name of the library/native.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The version of the library/native.
        /// </summary>
        public Version Version { get; private set; }

        /// <summary>
        /// Indicates whether the name identifies a native library.
        /// </summary>
        public bool IsNative { get; private set; }

        /// <summary>
        /// Returns a string representation of the AssemblyInfo.
        /// </summary>
        /// <returns>The AssemblyInfo as string.</returns>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "Name='{0}', IsNative='{1}', Version='{2}'", Name, IsNative, Version == null ? null : Version.ToString(Version.Build < 0 ? 2 : 3));
        }
    }
}
