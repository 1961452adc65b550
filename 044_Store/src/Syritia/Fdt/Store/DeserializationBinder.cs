namespace Syritia.Fdt.Store
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>Binder to provide new signatures and assembly names for serialization</summary>
    public sealed class DeserializationBinder : SerializationBinder
    {
        /// <summary>The generic collections that a project's object graph is built of</summary>
        private static readonly Type[] ProjectCollectionTypes = { typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), EqualityComparer<string>.Default.GetType().GetGenericTypeDefinition() };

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
            Type deserializedType = null;

            // Map types which are known in these call context and have changed respectivley
            // Mapping for each changed type is essential, specific assembly versioning will not work for this
            if (typeName.Contains("FieldbusSignal"))
            {
                typeName = typeName.Replace("FieldbusSignal", "DtmSignal");
                deserializedType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            }

            if (typeName.Contains("Syritia.SignalConnection.IDtmSignal"))
            {
                typeName = typeName.Replace("Syritia.SignalConnection.IDtmSignal", "Syritia.Fdt.Container.IDtmSignal");
                typeName = typeName.Replace("Syritia.SignalConnection, Version=1.0.0.0", "Syritia.Fdt.Container, Version=1.1.0.0");
                if (assemblyName.Contains("Syritia.SignalConnection, Version=1.0.0.0"))
                {
                    assemblyName = assemblyName.Replace("Syritia.SignalConnection, Version=1.0.0.0", "Syritia.Fdt.Container, Version=1.1.0.0");
                }

                deserializedType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            }

            // Only the program's own types and the framework types that a project is built of are read
            if (deserializedType == null && !assemblyName.StartsWith("Syritia.", StringComparison.Ordinal) && !IsProjectType(Type.GetType(string.Format("{0}, {1}", typeName, assemblyName))))
            {
                throw new SerializationException(string.Format("The type {0} is no part of a project.", typeName));
            }

            return deserializedType;
        }

        /// <summary>Whether the type is one of the program's own types or a framework type that a project is built of</summary>
        private static bool IsProjectType(Type type)
        {
            return type != null
                && (type.Assembly.GetName().Name.StartsWith("Syritia.", StringComparison.Ordinal)
                    || type.IsPrimitive || type == typeof(string) || type == typeof(object) || type == typeof(Guid) || type == typeof(MemoryStream)
                    || (type.IsGenericType && ProjectCollectionTypes.Contains(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsProjectType)));
        }
    }
}
