/*
 * Marker attribute with no state, used on constructors and methods.
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
  public class ExportAttribute : Attribute {
  }
}
