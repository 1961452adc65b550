/*
 * Marker attribute with no state, used only on methods.
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Method)]
  public class InternalCallAttribute : Attribute {
  }
}
