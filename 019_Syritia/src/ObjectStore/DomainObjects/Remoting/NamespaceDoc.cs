/*
 * Declares an empty internal class with no state or behavior.
 */
namespace Syritia.ObjectStore.DomainObjects.Remoting
{
    class NamespaceDoc
    {
        /// <summary>
        /// The private constructor stops other code from creating instances.
        /// </summary>
        private NamespaceDoc()
        {
        }
    }
}
