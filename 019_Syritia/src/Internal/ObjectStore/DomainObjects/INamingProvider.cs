/*
 * Implemented by objects that expose the INaming instance they use.
 */
namespace Syritia.Internal.ObjectStore.DomainObjects
{
  using Syritia.ObjectStore;

  internal interface INamingProvider
  {
    INaming Naming { get; }
  }
}
