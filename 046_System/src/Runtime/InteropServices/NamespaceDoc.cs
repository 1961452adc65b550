/*
 * Empty class declared in the namespace; it has no members.
 */
namespace System.Runtime.InteropServices {
  class NamespaceDoc {
  }
}
