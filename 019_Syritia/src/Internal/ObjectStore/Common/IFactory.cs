/*
 * Creates objects either fresh or from serialization info and context.
 */
namespace Syritia.Internal.ObjectStore.Common
{
  using System.Runtime.Serialization;

  public interface IFactory
  {
    object Create();
    object Create(SerializationInfo info, StreamingContext context);
  }
}
