/*
 * Empty class declared in the namespace; it has no members.
 */
namespace System.Runtime.CompilerServices
{
    class NamespaceDoc
    {
    }
}
