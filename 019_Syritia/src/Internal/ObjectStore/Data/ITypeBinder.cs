using System;

namespace Syritia.Internal.ObjectStore.Data
{
  /// <summary>
  /// Interface to be used by type binders used by the DomainStorageFormatter
  /// </summary>
  public interface ITypeBinder
  {
    /// <summary>
    /// Takes a string that represents an assembly-qualified name to return an instance of a
    /// type.
    /// </summary>
    /// <param name="qualifiedName">Full assembly-qualified type name.</param>
    /// <returns>Type that is represented by the original assembly-qualified name.</returns>
    Type BindToType(string qualifiedName);

    /// <summary>
    /// Takes a string that represents the assembly name and the full name of a type and returns
    /// an instance of this Type. 
    /// </summary>
    /// <param name="assemblyName">Simple name of the assembly.</param>
    /// <param name="typeName">Full name of the type.</param>
    /// <returns>A resolved instance of the serialized type.</returns>
    /// <remarks>The method should return <code>null</code> if the type cannot be resolved.</remarks>
    Type BindToType(string assemblyName, string typeName);

    /// <summary>
    /// Clears the binder, i.e. removes all caches of assemblies and types it might have.
    /// </summary>
    void Clear();
  }
}
