namespace Syritia.Fdt.Store
{
    using System;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>Binder to provide new signatures and assembly names for serialization</summary>
    internal sealed class DeserializationBinder : SerializationBinder
    {
        /// <overloads>Type binding behavior takeover for upcoming type load process</overloads>
        /// <summary>
        /// Perform Deserialization with user defined Binding class.
        /// </summary>
        /// <param name="assemblyName">
        /// Name of the assembly
        /// </param>
        /// <param name="typeName">
        /// Name of the type
        /// </param>
        /// <returns>
        /// The
        /// <see cref="Type"/>.
        /// </returns>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Null tells the formatter to resolve the type itself, so any name matching neither
            // rename below loads unchanged.
            Type deserializedType = null;

            // Map types which are known in these call context and have changed respectivley
            // Mapping for each changed type is essential, specific assembly versioning will not work for this
            if (typeName.Contains("FieldbusSignal"))
            {
                // Only the type name changes, e.g. "X.FieldbusSignal" becomes "X.DtmSignal"; the
                // assembly name is kept as given.
                typeName = typeName.Replace("FieldbusSignal", "DtmSignal");
                deserializedType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            }

            // This test runs on the already renamed typeName, and a match here replaces any type
            // found by the first block.
            if (typeName.Contains("Syritia.SignalConnection.IDtmSignal"))
            {
                typeName = typeName.Replace("Syritia.SignalConnection.IDtmSignal", "Syritia.Fdt.Container.IDtmSignal");
                // Generic type names carry their argument assemblies inside typeName, so those
                // references are rewritten too.
                typeName = typeName.Replace("Syritia.SignalConnection, Version=1.0.0.0", "Syritia.Fdt.Container, Version=1.1.0.0");
                if (assemblyName.Contains("Syritia.SignalConnection, Version=1.0.0.0"))
                {
                    assemblyName = assemblyName.Replace("Syritia.SignalConnection, Version=1.0.0.0", "Syritia.Fdt.Container, Version=1.1.0.0");
                }

                // Type.GetType returns null when the mapped name cannot be resolved, which again
                // leaves resolution to the formatter.
                deserializedType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            }

            return deserializedType;
        }
    }
}
