/*
 * Sealed class with no members, so instances carry no data.
 */
namespace System.Runtime.Serialization {
  using System.Runtime.Remoting;

  public sealed class SerializationInfo
  {
  }
}
