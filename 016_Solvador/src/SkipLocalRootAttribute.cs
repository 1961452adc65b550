/*
 * Marker attribute with no state for constructors and methods.
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method)]
  public class SkipLocalRootAttribute : System.Attribute {
  }
}
