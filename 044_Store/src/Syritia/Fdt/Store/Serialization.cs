namespace Syritia.Fdt.Store
{
    using System.Reflection;
    using System.Runtime.Serialization;

    /// <summary>Helper methods for serialization.</summary>
    public static class Serialization
    {
        /// <summary>Gets the assembly version of the member from the given type.</summary>
        /// <typeparam name="T">
        /// The reflected type.
        /// </typeparam>
        /// <param name="member">
        /// The name of the optional field in the reflected type.
        /// </param>
        /// <returns>
        /// The assembly version of the given optional field.
        /// </returns>
        public static int OptionalFieldVersion<T>(string member)
        {
            // Only members declared on T itself are searched; [0] takes the first match and throws
            // IndexOutOfRangeException when the member does not exist.
            object[] myAttributes = typeof(T).GetMember(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)[0].GetCustomAttributes(typeof(OptionalFieldAttribute), false);

            // A member without OptionalFieldAttribute makes this indexing throw
            // IndexOutOfRangeException.
            var attrib = myAttributes[0] as OptionalFieldAttribute;
            if (attrib == null)
            {
                throw new System.ArgumentNullException("attribute");
            }

            return attrib.VersionAdded;
        }

        /// <summary>Get the version of the given serialization info.</summary>
        /// <param name="info">
        /// The serialization info.
        /// </param>
        /// <returns>
        /// The version of the given serialization info.
        /// </returns>
        public static System.Version GetVersion(SerializationInfo info)
        {
            // Deserialize the types based on the AssemblyVersion
            string assemblyFullName = info.AssemblyName;
            char[] splitchar = { ',', '=' };
            return new System.Version(assemblyFullName.Split(splitchar)[2]);
        }
    }
}
