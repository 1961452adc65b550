/*
 * Marker attribute with no state for assemblies, types and methods.
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method)]
  public class NativeAttribute : Attribute {
  }
}
