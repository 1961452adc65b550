/*
 * Empty internal class that carries the Managed marker and has no members.
 */
namespace Solvador {
  [Managed]
    internal class NamespaceDoc {
    }
}
