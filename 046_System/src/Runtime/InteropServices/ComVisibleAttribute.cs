/*
 * Attribute accepted on assemblies, types, members, interfaces and delegates; its constructor
 * takes a flag but keeps nothing, so the flag cannot be read back.
 */
namespace System.Runtime.InteropServices {
  // Specifies whether managed code is exposed to COM.
  [AttributeUsage (AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
  public sealed class ComVisibleAttribute : Attribute {
    public ComVisibleAttribute (bool visibility) {
    }

  }
}
