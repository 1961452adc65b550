/*
 * Marker attribute with no state that may be placed on assemblies, types, constructors, methods,
 * properties and fields. These files apply it as [Managed].
 */
using System;

namespace Solvador {
  [Skip]
  [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum |
                  AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
  public class ManagedAttribute : Attribute {
  }
}
